/*
 * Reads product configuration XML into nine keyed dictionaries held by one lazily created shared
 * instance: regions, product lines, device models, adapters, antennas, cables, surge suppressors,
 * expansion modules and wall mounting kits, with accessory compatibility attached to the models.
 * Each private reader checks its section, adds entries, and on any exception clears every
 * dictionary and returns FILE_READ_FAILED. The readers must run in a fixed order, because models
 * look up regions and product lines, and compatibility looks up models and every accessory
 * dictionary. ValidateConfigurationFilesWithBundle reads sections of one document and stops at the
 * first failure. ValidateConfigurationFilesWithoutBundle loads separate resource files and ignores
 * the results.
 */
#region using directives

using System;
using System.Xml.Linq;
using System.Linq;
using System.Collections.Generic;

using TORTARIX.Core.Collections;
using TORTARIX.Helpers;
using TORTARIX.Repository;
using TORTARIX.Core.ResourceManagement;

#endregion

namespace TORTARIX.Models
{
    /// <summary>
    /// Holds the parsed metadata as state shared by all the readers. A later reader resolves ids
    /// only against dictionaries that earlier readers have already filled. The instance is reached
    /// through Instance, but the public constructor also allows separate instances with their own
    /// dictionaries.
    /// </summary>
    public class XmlValidationModel : ModelBase
    {
        #region Public Constants

        /// <summary>
        /// Status codes returned by each private reader. The bundle entry point compares only
        /// against FILE_READ_FAILED, so any other value counts as success.
        /// </summary>
        public const byte FILE_READ_SUCCEED = 0;
        public const byte FILE_READ_FAILED = 1;

        /// <summary>
        /// Status codes returned only by ValidateConfigurationFilesWithBundle, kept distinct from
        /// the per-reader codes so a caller can tell which kind of result it got.
        /// </summary>
        public const byte BUNDLE_READ_SUCCEED = 2;
        public const byte BUNDLE_READ_FAILED = 3;

        #endregion

        #region Private Variables

        /// <summary>
        /// Regions keyed by the "id" attribute (RegionCode). The device model reader resolves each
        /// model's Region references against this dictionary, so it must be filled first.
        /// </summary>
        private ObservableDictionary<string, RegionModel> _regionDictionary = null;

        /// <summary>
        /// Product lines keyed by the "id" attribute. Device models resolve both their productLine
        /// attribute and their DisplayWithProductLines entries here, and fail when an id is not
        /// found.
        /// </summary>
        private ObservableDictionary<string, ProductLineModel> _productLineDictionary = null;

        /// <summary>
        /// Device models keyed by ModelId. The compatibility reader fetches these same objects and
        /// writes accessory lists into their AccessoryCompatibilityModel in place, so compatibility
        /// data exists only on models already loaded here.
        /// </summary>
        private ObservableDictionary<string, ModelMetadataModel> _models = null;

        /// <summary>
        /// Accessory dictionaries keyed by each item's "id" attribute. They are filled by the
        /// per-accessory readers and only referenced, never added to, by the compatibility reader
        /// and SetSurgeProtectionFlowModel.
        /// </summary>
        private ObservableDictionary<string, AntennaMetadataModel> _antennaModels = null;

        private ObservableDictionary<string, AdapterMetadataModel> _adapterModels = null;

        private ObservableDictionary<string, CableMetadataModel> _cableModels = null;

        private ObservableDictionary<string, SurgeSuppressorMetadataModel> _surgeSuppressorModels = null;

        /// <summary>
        /// Expansion modules and wall mounting kits carry only id, name, part number and
        /// description. The compatibility reader lists them per device model rather than per radio.
        /// </summary>
        private ObservableDictionary<string, ExpansionModuleMetadataModel> _expansionModules = null;

        private ObservableDictionary<string, WallMountingKitMetadataModel> _wallMountingKitModels = null;

        /// <summary>
        /// Lock object used only while the shared instance is first created. Reads and the reader
        /// methods themselves take no lock.
        /// </summary>
        private static object _syncObject = new object();
        /// <summary>
        /// Declared volatile so the unlocked first check in Instance does not see a reference to an
        /// object whose construction another thread has not finished publishing.
        /// </summary>
        private static volatile XmlValidationModel _instance = null;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the regions keyed by region code.
        /// </summary>
        /// <value>
        /// The regions keyed by region code.
        /// </value>
        public ObservableDictionary<string, RegionModel> RegionDictionary
        {
            get { return _regionDictionary; }
        }

        /// <summary>
        /// Product lines keyed by id
        /// </summary>
        public ObservableDictionary<string, ProductLineModel> ProductLineDictionary
        {
            get { return _productLineDictionary; }
        }

        /// <summary>
        /// These properties hand out the live dictionaries rather than copies. ClearAllDictionaries
        /// empties them in place instead of replacing them, so a caller holding a reference keeps
        /// the same object and sees it emptied after a failed read.
        /// </summary>
        public ObservableDictionary<string, ModelMetadataModel> Models
        {
            get { return _models; }
        }

        public ObservableDictionary<string, AdapterMetadataModel> AdapterModels
        {
            get { return _adapterModels; }
        }

        public ObservableDictionary<string, AntennaMetadataModel> AntennaModels
        {
            get { return _antennaModels; }
        }

        public ObservableDictionary<string, CableMetadataModel> CableModels
        {
            get { return _cableModels; }
        }

        public ObservableDictionary<string, SurgeSuppressorMetadataModel> SurgeSuppressorModels
        {
            get { return _surgeSuppressorModels; }
        }

        public ObservableDictionary<string, WallMountingKitMetadataModel> WallMountingKitModels
        {
            get { return _wallMountingKitModels; }
        }

        public ObservableDictionary<string, ExpansionModuleMetadataModel> ExpansionModules
        {
            get { return _expansionModules; }
        }

        /// <summary>
        /// Double-checked lazy creation: the outer null test skips the lock once the instance
        /// exists, and the lock makes sure only one thread constructs it.
        /// </summary>
        public static XmlValidationModel Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_syncObject)
                    {
                        // Checked again under the lock because another thread may have created the
                        // instance between the outer test and taking the lock.
                        if (_instance == null)
                        {
                            _instance = new XmlValidationModel();
                        }
                    }
                }
                return _instance;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlValidationModel"/> class.
        /// </summary>
        public XmlValidationModel()
        {
            // All nine dictionaries are created up front and never reassigned, so
            // ClearAllDictionaries and the readers can use them without null checks.
            _regionDictionary = new ObservableDictionary<string, RegionModel>();

            _productLineDictionary = new ObservableDictionary<string, ProductLineModel>();

            _models = new ObservableDictionary<string, ModelMetadataModel>();

            _adapterModels = new ObservableDictionary<string, AdapterMetadataModel>();

            _antennaModels = new ObservableDictionary<string, AntennaMetadataModel>();

            _cableModels = new ObservableDictionary<string, CableMetadataModel>();

            _surgeSuppressorModels = new ObservableDictionary<string, SurgeSuppressorMetadataModel>();

            _expansionModules = new ObservableDictionary<string, ExpansionModuleMetadataModel>();

            _wallMountingKitModels = new ObservableDictionary<string, WallMountingKitMetadataModel>();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Adds one RegionModel per Region element found at any depth under rootElement. This is
        /// why the bundle path passes only the RegionConfig section: given a whole document,
        /// Descendants would also pick up Region references nested inside device models and
        /// accessory data.
        /// </summary>
        private byte ReadRegionConfigXml(XElement rootElement)
        {
            try
            {
                IEnumerable<XElement> regionConfigList = rootElement.Descendants("Region");
                RegionModel regionData;
                foreach (XElement ele in regionConfigList)
                {
                    regionData = new RegionModel();
                    // The display name comes from a language-suffixed attribute. For a Language
                    // value of en, the attribute read is name_en, so each language in use needs
                    // its own attribute on every region.
                    regionData.RegionName = CommonHelper.ReadAttribute(ele, "name_" + ResourceManager.Language, false);
                    regionData.RegionCode = CommonHelper.ReadAttribute(ele, "id", false);

                    IEnumerable<XElement> subRegions = ele.Descendants("SubRegions");
                    // A sequence count is never negative, so this test always passes and every
                    // region gets a new SubRegions list, empty when the region has no SubRegion
                    // elements. Sub-regions record only a localized name and no id.
                    if (subRegions.Count() >= 0)
                    {
                        regionData.SubRegions = new List<SubRegionModel>();
                        foreach (XElement sub in subRegions.Descendants("SubRegion"))
                        {
                            SubRegionModel subRegionData = new SubRegionModel();
                            subRegionData.SubRegionName = CommonHelper.ReadAttribute(sub, "name_" + ResourceManager.Language, false);
                            regionData.SubRegions.Add(subRegionData);
                        }
                    }
                    // A region whose Add fails, or any earlier attribute failure, throws out of
                    // the loop to the catch. Regions already added in this call are then removed
                    // along with everything else.
                    _regionDictionary.Add(regionData.RegionCode, regionData);
                }
                return FILE_READ_SUCCEED;
            }
            catch
            {
                // Any exception, from the XML access, the attribute helper or a dictionary, ends
                // here. All nine dictionaries are cleared, not just regions, so no partly loaded
                // set stays behind.
                this.ClearAllDictionaries();
                return FILE_READ_FAILED;
            }
        }

        /// <summary>
        /// Adds one ProductLineModel per ProductLine element under rootElement. The isBundleRead
        /// flag turns on an extra check that each product line's image is already known to
        /// MetadataRepository.
        /// </summary>
        private byte ReadProductLineConfig(XElement rootElement, bool isBundleRead)
        {
            try
            {
                IEnumerable<XElement> productLineConfigList = rootElement.Descendants("ProductLine");
                ProductLineModel configObject;
                foreach (XElement configEle in productLineConfigList)
                {
                    configObject = new ProductLineModel();
                    configObject.Name = CommonHelper.ReadAttribute(configEle, "name", false);
                    configObject.Id = CommonHelper.ReadAttribute(configEle, "id", false);
                    configObject.ImageFileName = CommonHelper.ReadAttribute(configEle, "imageFileName", false);
                    // In bundle mode the imageFileName must already be a key in
                    // MetadataRepository's ImageDataDictionary; otherwise the reader clears
                    // everything and fails directly instead of throwing. Outside bundle mode the
                    // image name is stored unchecked.
                    if (isBundleRead == true &&
                        MetadataRepository.Instance.ImageDataDictionary.ContainsKey(configObject.ImageFileName) == false)
                    {
                        this.ClearAllDictionaries();
                        return FILE_READ_FAILED;
                    }
                    configObject.NetworkIdType = CommonHelper.ReadAttribute(configEle, "networkIdType", false);
                    // Convert.ToInt32 throws on non-numeric text, which lands in the catch and
                    // fails the whole read. A null string converts to 0.
                    configObject.MinDeviceCount = Convert.ToInt32(CommonHelper.ReadAttribute(configEle, "minDeviceCount", false));
                    configObject.MaxDeviceCount = Convert.ToInt32(CommonHelper.ReadAttribute(configEle, "maxDeviceCount", false));
                    _productLineDictionary.Add(configObject.Id, configObject);
                }
                return FILE_READ_SUCCEED;
            }
            catch
            {
                this.ClearAllDictionaries();
                return FILE_READ_FAILED;
            }
        }

        /// <summary>
        /// Builds one ModelMetadataModel per Model element and checks it heavily. The model
        /// references a known product line and regions, and has exactly one Regions block, at least
        /// one radio, and a radio matching primaryRadio. Each radio needs at least one protocol,
        /// each with at least one receiver sensitivity, and at least one operating mode. Product
        /// lines and regions must already be loaded. A model is stored only after every check
        /// passes.
        /// </summary>
        private byte ReadDeviceModelConfigXml(XElement rootElement)
        {
            try
            {
                IEnumerable<XElement> deviceModelList = rootElement.Descendants("Model");
                ModelMetadataModel deviceModel;
                int primaryRadioId;
                foreach (XElement modelEle in deviceModelList)
                {
                    deviceModel = new ModelMetadataModel();
                    // Reset for each model so a primaryRadio value parsed for an earlier model
                    // cannot carry over.
                    primaryRadioId = 0;

                    deviceModel.ModelName = CommonHelper.ReadAttribute(modelEle, "name", false);
                    deviceModel.ModelId = CommonHelper.ReadAttribute(modelEle, "id", false);
                    string productLine = CommonHelper.ReadAttribute(modelEle, "productLine", false);
                    // TryGetValue on the product line dictionary returns null for an unknown id,
                    // which is turned into an InvalidFileException and so into a failed read.
                    ProductLineModel productLineData = ProductLineDictionary.TryGetValue(productLine);
                    if (productLineData == null)
                    {
                        throw new InvalidFileException("Invalid Product Line: " + productLine);
                    }
                    deviceModel.ProductLine = productLineData;
                    deviceModel.PartNumber = CommonHelper.ReadAttribute(modelEle, "partNumber", false);
                    deviceModel.ShortName = CommonHelper.ReadAttribute(modelEle, "shortName", false);
                    primaryRadioId = Convert.ToInt32(CommonHelper.ReadAttribute(modelEle, "primaryRadio", false));

                    deviceModel.MaxNetworkSize = Convert.ToInt32(CommonHelper.ReadAttribute(modelEle, "maxNetworkSize", false));
                    // maxExpansionModule and deviceSetCount are read as optional. If the helper
                    // yields null for a missing attribute, Convert.ToInt32 turns that into 0, so
                    // an absent value reads as zero rather than failing.
                    deviceModel.MaxExpansionModuleSupported = Convert.ToInt32(CommonHelper.ReadAttribute(modelEle, "maxExpansionModule", true));
                    deviceModel.DeviceSetCount = Convert.ToInt32(CommonHelper.ReadAttribute(modelEle, "deviceSetCount", true));

                    // Descendants searches the whole model subtree, so a Regions element nested
                    // anywhere inside the model counts. Exactly one is accepted: zero or two both
                    // throw.
                    IEnumerable<XElement> regionsEle = modelEle.Descendants("Regions");
                    int count = regionsEle.Count();
                    if (count != 1)
                    {
                        throw new InvalidFileException("Invalid Regions element count: " + count + " for model " + deviceModel.ModelName);
                    }
                    foreach (XElement regionEle in regionsEle.Descendants("Region"))
                    {
                        string rCode = CommonHelper.ReadAttribute(regionEle, "id", false);
                        // An unknown code fails the read either way: through the null check below,
                        // or through any exception the lookup throws, which the catch handles the
                        // same.
                        RegionModel regionData = _regionDictionary[rCode];
                        if (regionData == null)
                        {
                            throw new InvalidFileException("Invalid Region code: " + rCode);
                        }
                        deviceModel.Regions.Add(regionData.RegionCode, regionData);
                    }
                    // Having one Regions element is not enough: it must contain at least one
                    // Region, otherwise the model is rejected.
                    if (deviceModel.Regions.Count == 0)
                    {
                        throw new InvalidFileException("Invalid Regions element count: " + count + " for model " + deviceModel.ModelName);
                    }

                    // Interface lists are created only when their container element exists.
                    // Otherwise the model's MasterInterfaces or SlaveInterfaces is left as the
                    // model class sets it.
                    IEnumerable<XElement> MasterInterfaceEle = modelEle.Descendants("MasterInterface");
                    if (MasterInterfaceEle.Count() > 0)
                    {
                        deviceModel.MasterInterfaces = new List<string>();
                        foreach (XElement interfaceEle in MasterInterfaceEle.Descendants("Interface"))
                        {
                            string id = CommonHelper.ReadAttribute(interfaceEle, "id", false);
                            // Master interfaces accept only ETHERNET, SERIAL and IO. The
                            // comparison is exact and case-sensitive.
                            if (id != "ETHERNET" && id != "SERIAL" && id != "IO")
                            {
                                throw new InvalidFileException("Invalid master interface id: " + id);
                            }
                            deviceModel.MasterInterfaces.Add(id);
                        }
                    }
                    IEnumerable<XElement> SlaveInterfaceEle = modelEle.Descendants("SlaveInterface");
                    if (SlaveInterfaceEle.Count() > 0)
                    {
                        deviceModel.SlaveInterfaces = new List<string>();
                        foreach (XElement interfaceEle in SlaveInterfaceEle.Descendants("Interface"))
                        {
                            string id = CommonHelper.ReadAttribute(interfaceEle, "id", false);
                            // Slave interfaces accept the same ids as master interfaces plus HART.
                            if (id != "ETHERNET" && id != "SERIAL" && id != "IO" && id != "HART")
                            {
                                throw new InvalidFileException("Invalid master interface id: " + id);
                            }
                            deviceModel.SlaveInterfaces.Add(id);
                        }
                    }

                    // This checks only that a Radios container exists. Whether it holds any Radio
                    // is checked after the loop through deviceModel.Radios.Count.
                    IEnumerable<XElement> radiosEle = modelEle.Descendants("Radios");
                    int radiosCount = radiosEle.Count();
                    if (radiosCount == 0)
                    {
                        throw new InvalidFileException("Radios Element is missing for model: " + deviceModel.ModelName);
                    }
                    foreach (XElement radioEle in radiosEle.Descendants("Radio"))
                    {
                        RadioMetadataModel radioObj = new RadioMetadataModel(deviceModel);
                        radioObj.RadioId = Convert.ToInt32(CommonHelper.ReadAttribute(radioEle, "id", false));
                        // The radio whose id equals the model's primaryRadio attribute becomes
                        // PrimaryRadio. For primaryRadio 2 with radios 1 and 2, radio 2 is chosen.
                        // If no id matches, PrimaryRadio stays null and the check after the loop
                        // rejects the model.
                        if (primaryRadioId == radioObj.RadioId)
                        {
                            deviceModel.PrimaryRadio = radioObj;
                        }
                        radioObj.HasAntennaIncluded = Convert.ToBoolean(CommonHelper.ReadAttribute(radioEle, "hasAntennaIncluded", true));
                        // includedAntennaGain is required only when hasAntennaIncluded parses as
                        // true. A missing hasAntennaIncluded, if read as null, converts to false
                        // and skips the gain.
                        if (radioObj.HasAntennaIncluded)
                        {
                            radioObj.IncludedAntennaGain = Convert.ToDouble(CommonHelper.ReadAttribute(radioEle, "includedAntennaGain", false));
                        }
                        radioObj.TransmissionPowerMin = Convert.ToDouble(CommonHelper.ReadAttribute(radioEle, "txPowerMin", false));
                        radioObj.TransmissionPowerMax = Convert.ToDouble(CommonHelper.ReadAttribute(radioEle, "txPowerMax", false));
                        radioObj.TransmissionPowerDefault = Convert.ToDouble(CommonHelper.ReadAttribute(radioEle, "txPowerDefault", false));
                        radioObj.Name = CommonHelper.ReadAttribute(radioEle, "name", false);

                        IEnumerable<XElement> protocolsEle = radioEle.Descendants("Protocols");
                        int protocolsCount = protocolsEle.Count();
                        if (protocolsCount == 0)
                        {
                            throw new InvalidFileException("Protocols element has invalid count: " + protocolsCount + " for model name " + deviceModel.ModelName);
                        }
                        foreach (XElement protocolEle in protocolsEle.Descendants("Protocol"))
                        {
                            string protocol = CommonHelper.ReadAttribute(protocolEle, "type", false);
                            // The factory maps the type string to a protocol object. The as-cast
                            // yields null both for an unknown type and for a result that is not a
                            // WirelessProtocol, and either way the read fails.
                            WirelessProtocol protocolObj = new WirelessProtocolFactory().GetProtocol(protocol) as WirelessProtocol;
                            if (protocolObj == null)
                            {
                                throw new InvalidFileException("Invalid Protocol: " + protocol);
                            }

                            IEnumerable<XElement> rxEles = protocolEle.Descendants("RxSensitivitySupported");
                            int rxCount = rxEles.Count();
                            if (rxCount == 0)
                            {
                                throw new InvalidFileException("RxSensitivitySupported element has invalid count: " + rxCount + " for model name " + deviceModel.ModelName);
                            }
                            // Each RxSensitivity gives a value and a dataRate, both parsed as
                            // doubles. The container check above passes for an empty
                            // RxSensitivitySupported, so the Count check below is what requires at
                            // least one entry.
                            foreach (XElement rxEle in rxEles.Descendants("RxSensitivity"))
                            {
                                string value = CommonHelper.ReadAttribute(rxEle, "value", false);
                                string dataRate = CommonHelper.ReadAttribute(rxEle, "dataRate", false);

                                ReceiverSensitivityModel rxSensitivity = new ReceiverSensitivityModel(Convert.ToDouble(value), Convert.ToDouble(dataRate));
                                protocolObj.ReceiverSensitivitySupported.Add(rxSensitivity);
                            }

                            if (protocolObj.ReceiverSensitivitySupported.Count == 0)
                            {
                                throw new InvalidFileException("RxSensitivity element count is 0 for model " + deviceModel.ModelName);
                            }
                            radioObj.Protocols.Add(protocolObj.ProtocolName, protocolObj);
                            // The first protocol added becomes the radio's default. Later
                            // protocols leave DefaultProtocol unchanged, so document order decides
                            // the default.
                            if (radioObj.Protocols.Count == 1)
                            {
                                radioObj.DefaultProtocol = protocolObj;
                            }
                        }
                        if (radioObj.Protocols.Count == 0)
                        {
                            throw new InvalidFileException("Protocol element count is 0 for model " + deviceModel.ModelName);
                        }

                        IEnumerable<XElement> operatingModeEle = radioEle.Descendants("OperatingModes");
                        int modesCount = operatingModeEle.Count();
                        if (modesCount == 0)
                        {
                            throw new InvalidFileException("OperatingModes element has invalid count: " + modesCount + " for model name " + deviceModel.ModelName);
                        }
                        foreach (XElement modeEle in operatingModeEle.Descendants("OperatingMode"))
                        {
                            string stmode = CommonHelper.ReadAttribute(modeEle, "mode", false);
                            // Only these ten mode strings are accepted. Any other value, including
                            // a differently cased one, fails the whole read.
                            if (stmode != "AP_ADHOC" && stmode != "AP_INFRA" && stmode != "EP_ADHOC" && stmode != "EP_INFRA" && stmode != "RP_INFRA" && stmode != "RP_ADHOC" && stmode != "AP_PTP" && stmode != "RP_PTP" && stmode != "EP_PTP" && stmode != "BRIDGE_ADHOC")
                            {
                                throw new InvalidFileException("Invalid Operating Mode: " + stmode);
                            }
                            OperatingModeMetadataModel op = new OperatingModeMetadataModel(radioObj);
                            op.Mode = stmode;
                            // Like the region name, the display name uses a language-suffixed
                            // attribute, so each operating mode needs a name_ attribute for the
                            // active language.
                            op.DisplayName = CommonHelper.ReadAttribute(modeEle, "name_" + ResourceManager.Language, false);
                            op.ImageFileName = CommonHelper.ReadAttribute(modeEle, "imageFileName", false);
                            radioObj.OperatingModes.Add(op);

                            // As with protocols, the first operating mode in document order
                            // becomes DefaultOperatingMode.
                            if (radioObj.OperatingModes.Count == 1)
                            {
                                radioObj.DefaultOperatingMode = op;
                            }
                        }
                        if (radioObj.OperatingModes.Count == 0)
                        {
                            throw new InvalidFileException("OperatingMode element count is 0 for model " + deviceModel.ModelName);
                        }

                        // Radios are keyed by RadioId, the same id the compatibility reader later
                        // uses to attach accessory groups per radio.
                        deviceModel.Radios.Add(radioObj.RadioId, radioObj);
                    }
                    if (deviceModel.Radios.Count == 0)
                    {
                        throw new InvalidFileException("Radio element count is 0 for model " + deviceModel.ModelName);
                    }
                    // Reached when the model has radios but none with the primaryRadio id.
                    if (deviceModel.PrimaryRadio == null)
                    {
                        throw new InvalidFileException("Invalid Primary Radio for model " + deviceModel.ModelName);
                    }

                    IEnumerable<XElement> displayWithProductLinesEle = modelEle.Descendants("DisplayWithProductLines");
                    if (displayWithProductLinesEle.Count() > 0)
                    {
                        // DisplayWithProductLines is a plain Dictionary, so listing the same
                        // product line id twice makes Add throw and fails the read. It is created
                        // only when the element exists.
                        deviceModel.DisplayWithProductLines = new Dictionary<string, ProductLineModel>();
                        foreach (XElement productLineEle in displayWithProductLinesEle.Descendants("ProductLine"))
                        {
                            string id = CommonHelper.ReadAttribute(productLineEle, "id", false);
                            ProductLineModel pData = ProductLineDictionary.TryGetValue(id);
                            if (pData == null)
                            {
                                throw new InvalidFileException("Invalid Display with Product Line id: " + id);
                            }
                            deviceModel.DisplayWithProductLines.Add(pData.Id, pData);
                        }
                    }
                    // The model enters _models only after all checks above pass. A model that
                    // fails throws before this line and the catch clears everything anyway.
                    _models.Add(deviceModel.ModelId, deviceModel);
                }
                return FILE_READ_SUCCEED;
            }
            catch
            {
                this.ClearAllDictionaries();
                return FILE_READ_FAILED;
            }
        }

        /// <summary>
        /// Expects the first child element of rootElement to be Adapters. With no child elements
        /// FirstOrDefault returns null, and reading its Name throws, which the catch turns into a
        /// failed read. Each adapter needs exactly one OperatingFrequencies block with at least one
        /// valid, distinct Frequency.
        /// </summary>
        private byte ReadAdapterConfigXml(XElement rootElement)
        {
            try
            {
                XElement adapterData = rootElement.Elements().FirstOrDefault();
                if (adapterData.Name != "Adapters")
                {
                    throw new InvalidFileException("Invalid Element: " + adapterData.Name);
                }
                IEnumerable<XElement> AdapterList = adapterData.Descendants("Adapter");
                AdapterMetadataModel adapterMetadata;
                foreach (XElement adapterEle in AdapterList)
                {
                    adapterMetadata = new AdapterMetadataModel();
                    adapterMetadata.Id = CommonHelper.ReadAttribute(adapterEle, "id", false);
                    adapterMetadata.Name = CommonHelper.ReadAttribute(adapterEle, "name", false);
                    adapterMetadata.PartNumber = CommonHelper.ReadAttribute(adapterEle, "partNumber", false);
                    adapterMetadata.Description = CommonHelper.ReadAttribute(adapterEle, "description_" + ResourceManager.Language, false);
                    adapterMetadata.ConnectionLoss = Convert.ToDouble(CommonHelper.ReadAttribute(adapterEle, "connectionLoss", false));

                    IEnumerable<XElement> frequencyList = adapterEle.Descendants("OperatingFrequencies");
                    int count = frequencyList.Count();
                    if (count != 1)
                    {
                        throw new InvalidFileException("Invalid OperatingFrequencies element count: " + count + " for model " + adapterMetadata.Name);
                    }
                    // Each Frequency value must pass IsFreqValid and appear once per adapter, and
                    // its loss is stored against that value. Two Frequency elements with the same
                    // value attribute make the second one throw.
                    foreach (XElement freqEle in frequencyList.Descendants("Frequency"))
                    {
                        string operatingFreq = CommonHelper.ReadAttribute(freqEle, "value", false);
                        bool isValid = CommonHelper.IsFreqValid(operatingFreq);
                        if (isValid)
                        {
                            if (!adapterMetadata.OperatingFrequencies.ContainsKey(operatingFreq))
                            {
                                double loss = Convert.ToDouble(CommonHelper.ReadAttribute(freqEle, "loss", false));
                                adapterMetadata.OperatingFrequencies.Add(operatingFreq, loss);
                            }
                            else
                            {
                                throw new InvalidFileException("Operating frequency for : " + operatingFreq + " is already added for model name : " + adapterMetadata.Name);
                            }
                        }
                        else
                        {
                            throw new InvalidFileException("Invalid frequency : " + operatingFreq + "  for element name : " + adapterMetadata.Name);
                        }
                    }
                    // Reached when OperatingFrequencies exists but holds no Frequency element. In
                    // that case count is 1, because it counts the container, not the frequencies.
                    if (adapterMetadata.OperatingFrequencies.Count == 0)
                    {
                        throw new InvalidFileException("Invalid Frequency element count: " + count + " for model " + adapterMetadata.Name);
                    }
                    _adapterModels.Add(adapterMetadata.Id, adapterMetadata);
                }
                return FILE_READ_SUCCEED;
            }
            catch
            {
                this.ClearAllDictionaries();
                return FILE_READ_FAILED;
            }
        }

        /// <summary>
        /// Same shape as the adapter reader, with the first child required to be Antennas. Antennas
        /// also need an orientation and store a gain per frequency instead of a loss.
        /// </summary>
        private byte ReadAntennaConfigXml(XElement rootElement)
        {
            try
            {
                XElement antennaData = rootElement.Elements().FirstOrDefault();
                if (antennaData.Name != "Antennas")
                {
                    throw new InvalidFileException("Invalid Element: " + antennaData.Name);
                }
                IEnumerable<XElement> AntennaList = antennaData.Descendants("Antenna");
                AntennaMetadataModel antennaMetadata;
                foreach (XElement antennaEle in AntennaList)
                {
                    antennaMetadata = new AntennaMetadataModel();
                    antennaMetadata.Id = CommonHelper.ReadAttribute(antennaEle, "id", false);
                    antennaMetadata.Name = CommonHelper.ReadAttribute(antennaEle, "name", false);
                    antennaMetadata.PartNumber = CommonHelper.ReadAttribute(antennaEle, "partNumber", false);
                    antennaMetadata.Description = CommonHelper.ReadAttribute(antennaEle, "description_" + ResourceManager.Language, false);
                    antennaMetadata.ConnectionLoss = Convert.ToDouble(CommonHelper.ReadAttribute(antennaEle, "connectionLoss", false));
                    antennaMetadata.Connector = CommonHelper.ReadAttribute(antennaEle, "connector", false);
                    string orientation = (CommonHelper.ReadAttribute(antennaEle, "orientation", false));
                    // Only ORT_YAGI and ORT_OMNI are accepted. The check runs before frequencies
                    // are read, so a bad orientation fails the read even when the frequency data
                    // is valid.
                    if (orientation != "ORT_YAGI" && orientation != "ORT_OMNI")
                    {
                        throw new InvalidFileException("Invalid orientation for element name : " + antennaMetadata.Name);
                    }
                    antennaMetadata.Orientation = orientation;

                    IEnumerable<XElement> frequencyList = antennaEle.Descendants("OperatingFrequencies");
                    int count = frequencyList.Count();
                    if (count != 1)
                    {
                        throw new InvalidFileException("Invalid OperatingFrequencies element count: " + count + " for model " + antennaMetadata.Name);
                    }
                    foreach (XElement freqEle in frequencyList.Descendants("Frequency"))
                    {
                        string operatingFreq = CommonHelper.ReadAttribute(freqEle, "value", false);
                        bool isValid = CommonHelper.IsFreqValid(operatingFreq);
                        if (isValid)
                        {
                            if (!antennaMetadata.OperatingFrequencies.ContainsKey(operatingFreq))
                            {
                                // The per-frequency figure for antennas is the gain attribute, and
                                // the compatibility reader refers to these antennas by id.
                                double gain = Convert.ToDouble(CommonHelper.ReadAttribute(freqEle, "gain", false));
                                antennaMetadata.OperatingFrequencies.Add(operatingFreq, gain);
                            }
                            else
                            {
                                throw new InvalidFileException("Operating frequency for : " + operatingFreq + " is already added for model name : " + antennaMetadata.Name);
                            }
                        }
                        else
                        {
                            throw new InvalidFileException("Invalid frequency : " + operatingFreq + "  for element name : " + antennaMetadata.Name);
                        }
                    }
                    if (antennaMetadata.OperatingFrequencies.Count == 0)
                    {
                        throw new InvalidFileException("Invalid Frequency element count: " + count + " for model " + antennaMetadata.Name);
                    }
                    _antennaModels.Add(antennaMetadata.Id, antennaMetadata);
                }
                return FILE_READ_SUCCEED;
            }
            catch
            {
                this.ClearAllDictionaries();
                return FILE_READ_FAILED;
            }
        }

        /// <summary>
        /// Same shape as the adapter reader, with the first child required to be Cables. The
        /// compatibility reader resolves ExtensionCable ids against the resulting dictionary.
        /// </summary>
        private byte ReadCableConfigXml(XElement rootElement)
        {
            try
            {
                XElement cableData = rootElement.Elements().FirstOrDefault();
                if (cableData.Name != "Cables")
                {
                    throw new InvalidFileException("Invalid Element: " + cableData.Name);
                }
                IEnumerable<XElement> CableList = cableData.Descendants("Cable");
                CableMetadataModel cableMetadata;
                foreach (XElement cableEle in CableList)
                {
                    cableMetadata = new CableMetadataModel();
                    cableMetadata.Id = CommonHelper.ReadAttribute(cableEle, "id", false);
                    cableMetadata.Name = CommonHelper.ReadAttribute(cableEle, "name", false);
                    cableMetadata.PartNumber = CommonHelper.ReadAttribute(cableEle, "partNumber", false);
                    cableMetadata.Description = CommonHelper.ReadAttribute(cableEle, "description_" + ResourceManager.Language, false);
                    cableMetadata.ConnectionLoss = Convert.ToDouble(CommonHelper.ReadAttribute(cableEle, "connectionLoss", false));

                    IEnumerable<XElement> frequencyList = cableEle.Descendants("OperatingFrequencies");
                    int count = frequencyList.Count();
                    if (count != 1)
                    {
                        throw new InvalidFileException("Invalid OperatingFrequencies element count: " + count + " for model " + cableMetadata.Name);
                    }
                    foreach (XElement freqEle in frequencyList.Descendants("Frequency"))
                    {
                        string operatingFreq = CommonHelper.ReadAttribute(freqEle, "value", false);
                        bool isValid = CommonHelper.IsFreqValid(operatingFreq);
                        if (isValid)
                        {
                            if (!cableMetadata.OperatingFrequencies.ContainsKey(operatingFreq))
                            {
                                double loss = Convert.ToDouble(CommonHelper.ReadAttribute(freqEle, "loss", false));
                                cableMetadata.OperatingFrequencies.Add(operatingFreq, loss);
                            }
                            else
                            {
                                throw new InvalidFileException("Operating frequency for : " + operatingFreq + " is already added for model name : " + cableMetadata.Name);
                            }
                        }
                        else
                        {
                            throw new InvalidFileException("Invalid frequency : " + operatingFreq + "  for element name : " + cableMetadata.Name);
                        }
                    }
                    if (cableMetadata.OperatingFrequencies.Count == 0)
                    {
                        throw new InvalidFileException("Invalid Frequency element count: " + count + " for model " + cableMetadata.Name);
                    }
                    _cableModels.Add(cableMetadata.Id, cableMetadata);
                }
                return FILE_READ_SUCCEED;
            }
            catch
            {
                this.ClearAllDictionaries();
                return FILE_READ_FAILED;
            }
        }

        /// <summary>
        /// Same shape as the adapter reader, with the first child required to be SurgeSuppressors.
        /// Each entry stores a loss per validated, distinct frequency.
        /// </summary>
        private byte ReadSurgeSuppressorConfigXml(XElement rootElement)
        {
            try
            {
                XElement surgeSuppressorData = rootElement.Elements().FirstOrDefault();
                if (surgeSuppressorData.Name != "SurgeSuppressors")
                {
                    throw new InvalidFileException("Invalid Element: " + surgeSuppressorData.Name);
                }
                IEnumerable<XElement> SurgeSuppressorList = surgeSuppressorData.Descendants("SurgeSuppressor");
                SurgeSuppressorMetadataModel surgeSuppressorMetadata;
                foreach (XElement surgeSuppressorEle in SurgeSuppressorList)
                {
                    surgeSuppressorMetadata = new SurgeSuppressorMetadataModel();
                    surgeSuppressorMetadata.Id = CommonHelper.ReadAttribute(surgeSuppressorEle, "id", false);
                    surgeSuppressorMetadata.Name = CommonHelper.ReadAttribute(surgeSuppressorEle, "name", false);
                    surgeSuppressorMetadata.PartNumber = CommonHelper.ReadAttribute(surgeSuppressorEle, "partNumber", false);
                    surgeSuppressorMetadata.Description = CommonHelper.ReadAttribute(surgeSuppressorEle, "description_" + ResourceManager.Language, false);
                    surgeSuppressorMetadata.ConnectionLoss = Convert.ToDouble(CommonHelper.ReadAttribute(surgeSuppressorEle, "connectionLoss", false));

                    IEnumerable<XElement> frequencyList = surgeSuppressorEle.Descendants("OperatingFrequencies");
                    int count = frequencyList.Count();
                    if (count != 1)
                    {
                        throw new InvalidFileException("Invalid OperatingFrequencies element count: " + count + " for model " + surgeSuppressorMetadata.Name);
                    }
                    foreach (XElement freqEle in frequencyList.Descendants("Frequency"))
                    {
                        string operatingFreq = CommonHelper.ReadAttribute(freqEle, "value", false);
                        bool isValid = CommonHelper.IsFreqValid(operatingFreq);
                        if (isValid)
                        {
                            if (!surgeSuppressorMetadata.OperatingFrequencies.ContainsKey(operatingFreq))
                            {
                                double loss = Convert.ToDouble(CommonHelper.ReadAttribute(freqEle, "loss", false));
                                surgeSuppressorMetadata.OperatingFrequencies.Add(operatingFreq, loss);
                            }
                            else
                            {
                                throw new InvalidFileException("Operating frequency for : " + operatingFreq + " is already added for model name : " + surgeSuppressorMetadata.Name);
                            }
                        }
                        else
                        {
                            throw new InvalidFileException("Invalid frequency : " + operatingFreq + "  for element name : " + surgeSuppressorMetadata.Name);
                        }
                    }
                    if (surgeSuppressorMetadata.OperatingFrequencies.Count == 0)
                    {
                        throw new InvalidFileException("Invalid Frequency element count: " + count + " for model " + surgeSuppressorMetadata.Name);
                    }
                    _surgeSuppressorModels.Add(surgeSuppressorMetadata.Id, surgeSuppressorMetadata);
                }
                return FILE_READ_SUCCEED;
            }
            catch
            {
                this.ClearAllDictionaries();
                return FILE_READ_FAILED;
            }
        }

        /// <summary>
        /// Reads only identifying and descriptive attributes, with no frequency data. The first
        /// child must still be ExpansionModules, or the read fails.
        /// </summary>
        private byte ReadExpansionModuleConfigXml(XElement rootElement)
        {
            try
            {
                XElement expansionModuleData = rootElement.Elements().FirstOrDefault();
                if (expansionModuleData.Name != "ExpansionModules")
                {
                    throw new InvalidFileException("Invalid Element: " + expansionModuleData.Name);
                }
                IEnumerable<XElement> expansionModuleList = expansionModuleData.Descendants("ExpansionModule");
                ExpansionModuleMetadataModel expansionModuleMetadata;
                foreach (XElement expansionModuleEle in expansionModuleList)
                {
                    expansionModuleMetadata = new ExpansionModuleMetadataModel();
                    expansionModuleMetadata.Id = CommonHelper.ReadAttribute(expansionModuleEle, "id", false);
                    expansionModuleMetadata.Name = CommonHelper.ReadAttribute(expansionModuleEle, "name", false);
                    expansionModuleMetadata.PartNumber = CommonHelper.ReadAttribute(expansionModuleEle, "partNumber", false);
                    // The description attribute is language-suffixed like the other accessory
                    // descriptions, so it must exist for the active language.
                    expansionModuleMetadata.Description = CommonHelper.ReadAttribute(expansionModuleEle, "description_" + ResourceManager.Language, false);
                    _expansionModules.Add(expansionModuleMetadata.Id, expansionModuleMetadata);
                }
                return FILE_READ_SUCCEED;
            }
            catch
            {
                this.ClearAllDictionaries();
                return FILE_READ_FAILED;
            }
        }

        /// <summary>
        /// Same minimal shape as the expansion module reader, with the first child required to be
        /// WallMountingKits.
        /// </summary>
        private byte ReadWallMountingKitConfigXml(XElement rootElement)
        {
            try
            {
                XElement wallMountingKitData = rootElement.Elements().FirstOrDefault();
                if (wallMountingKitData.Name != "WallMountingKits")
                {
                    throw new InvalidFileException("Invalid Element: " + wallMountingKitData.Name);
                }
                IEnumerable<XElement> wallMountingKitList = wallMountingKitData.Descendants("WallMountingKit");
                WallMountingKitMetadataModel wallMountingKitMetadata;
                foreach (XElement wallMountingKitEle in wallMountingKitList)
                {
                    wallMountingKitMetadata = new WallMountingKitMetadataModel();
                    wallMountingKitMetadata.Id = CommonHelper.ReadAttribute(wallMountingKitEle, "id", false);
                    wallMountingKitMetadata.Name = CommonHelper.ReadAttribute(wallMountingKitEle, "name", false);
                    wallMountingKitMetadata.PartNumber = CommonHelper.ReadAttribute(wallMountingKitEle, "partNumber", false);
                    wallMountingKitMetadata.Description = CommonHelper.ReadAttribute(wallMountingKitEle, "description_" + ResourceManager.Language, false);
                    _wallMountingKitModels.Add(wallMountingKitMetadata.Id, wallMountingKitMetadata);
                }
                return FILE_READ_SUCCEED;
            }
            catch
            {
                this.ClearAllDictionaries();
                return FILE_READ_FAILED;
            }
        }

        /// <summary>
        /// Attaches accessory compatibility to already loaded device models. For each DeviceModel
        /// it lists expansion modules and wall kits, then, per radio, a list of accessory groups
        /// with antennas, surge suppressors and with/without surge protection flows. Every
        /// referenced id must already exist in the matching dictionary, so this reader must run
        /// after all the others.
        /// </summary>
        private byte ReadAccessoryCompatibilityXml(XElement rootElement)
        {
            try
            {
                IEnumerable<XElement> deviceModelList = rootElement.Descendants("DeviceModel");
                foreach (XElement deviceModelEle in deviceModelList)
                {
                    string modelId = CommonHelper.ReadAttribute(deviceModelEle, "id", false);
                    // The model must already be in _models. An unknown id fails the read through
                    // the null check or through any exception the lookup throws.
                    ModelMetadataModel modelMetadataModel = this._models[modelId];
                    if (modelMetadataModel == null)
                    {
                        throw new InvalidFileException("Invalid Device model id: " + modelId);
                    }

                    IEnumerable<XElement> supportedExpansionModulesEle = deviceModelEle.Descendants("ExpansionModules");
                    // The ExpansionModuleList is replaced only when an ExpansionModules element
                    // exists. Otherwise the model keeps whatever list its compatibility object
                    // already had.
                    if (supportedExpansionModulesEle.Count() != 0)
                    {
                        modelMetadataModel.AccessoryCompatibilityModel.ExpansionModuleList = new List<ExpansionModuleMetadataModel>();
                        foreach (XElement expansionModuleEle in supportedExpansionModulesEle.Descendants("ExpansionModule"))
                        {
                            string expansionModuleId = CommonHelper.ReadAttribute(expansionModuleEle, "id", false);
                            ExpansionModuleMetadataModel expansionModuleMetadataModel = this._expansionModules[expansionModuleId];
                            if (expansionModuleMetadataModel == null)
                            {
                                throw new InvalidFileException("Invalid expansion model id: " + expansionModuleId + "for device model: " + modelId);
                            }
                            modelMetadataModel.AccessoryCompatibilityModel.ExpansionModuleList.Add(expansionModuleMetadataModel);
                        }
                    }

                    IEnumerable<XElement> supportedWallMountingsEle = deviceModelEle.Descendants("WallMountingKits");
                    if (supportedWallMountingsEle.Count() != 0)
                    {
                        // Wall mounting kits follow the same rule: the list is created only when
                        // the element is present, and each id must resolve.
                        modelMetadataModel.AccessoryCompatibilityModel.WallMountingKitList = new List<WallMountingKitMetadataModel>();
                        foreach (XElement wallMountingKitEle in supportedWallMountingsEle.Descendants("WallMountingKit"))
                        {
                            string wallMountingKitId = CommonHelper.ReadAttribute(wallMountingKitEle, "id", false);
                            WallMountingKitMetadataModel wallMountingKitMetadataModel = this._wallMountingKitModels[wallMountingKitId];
                            if (wallMountingKitMetadataModel == null)
                            {
                                throw new InvalidFileException("Invalid wall mounting kit id: " + wallMountingKitId + "for device model: " + modelId);
                            }
                            modelMetadataModel.AccessoryCompatibilityModel.WallMountingKitList.Add(wallMountingKitMetadataModel);
                        }
                    }

                    // The per-radio map is replaced for every DeviceModel element. It is a plain
                    // Dictionary, so two Radio elements with the same id under one model make Add
                    // throw and fail the read.
                    modelMetadataModel.AccessoryCompatibilityModel.Radios = new Dictionary<int, List<AccessoryGroupModel>>();
                    IEnumerable<XElement> radioList = deviceModelEle.Descendants("Radio");
                    foreach (XElement radioEle in radioList)
                    {
                        int radioId = Convert.ToInt32(CommonHelper.ReadAttribute(radioEle, "id", false));
                        List<AccessoryGroupModel> accessoryGroupList = new List<AccessoryGroupModel>();
                        // The first child of each Radio must be AccessoryGroups. A Radio with no
                        // child elements gives null here, and reading its Name throws into the
                        // catch.
                        XElement accessoryGroupsEle = radioEle.Elements().FirstOrDefault();
                        if (accessoryGroupsEle.Name != "AccessoryGroups")
                        {
                            throw new InvalidFileException("Invalid Element :" + accessoryGroupsEle.Name);
                        }
                        IEnumerable<XElement> accessoryGroupEleList = accessoryGroupsEle.Descendants("AccessoryGroup");
                        foreach (XElement accessoryGroupEle in accessoryGroupEleList)
                        {
                            AccessoryGroupModel accessoryGroup = new AccessoryGroupModel();
                            IEnumerable<XElement> antennaSelectionList = accessoryGroupEle.Descendants("Antennas");
                            accessoryGroup.AntennaList = new List<AntennaCompactibilityModel>();
                            // Antennas are resolved by id. isIncluded is optional and converted
                            // only when present, so a missing attribute leaves IsIncludedAntenna
                            // at its default. A non-boolean value throws before the id check.
                            foreach (XElement antennaEle in antennaSelectionList.Descendants("Antenna"))
                            {
                                AntennaCompactibilityModel antennaCompactibilityModel = new AntennaCompactibilityModel();
                                RadioMetadataModel radioMetadata = modelMetadataModel.Radios[radioId];
                                string isIncluded = CommonHelper.ReadAttribute(antennaEle, "isIncluded", true);
                                string antennaId = CommonHelper.ReadAttribute(antennaEle, "id", false);
                                antennaCompactibilityModel.AntennaMetadataModel = _antennaModels[antennaId];
                                if (isIncluded != null)
                                {
                                    antennaCompactibilityModel.IsIncludedAntenna = Convert.ToBoolean(isIncluded);
                                }
                                if (antennaCompactibilityModel.AntennaMetadataModel == null)
                                {
                                    throw new InvalidFileException("Invalid antenna id : " + antennaId + "for device model:" + modelId);
                                }
                                accessoryGroup.AntennaList.Add(antennaCompactibilityModel);
                            }

                            IEnumerable<XElement> surgeSuppressorListEle = accessoryGroupEle.Descendants("SurgeSuppressors");
                            // Surge suppressor lists are created only when the container exists,
                            // and every id must resolve against the surge suppressor dictionary.
                            if (surgeSuppressorListEle.Count() != 0)
                            {
                                accessoryGroup.SurgeSuppressorList = new List<SurgeSuppressorMetadataModel>();
                                foreach (XElement surgeSuppressorEle in surgeSuppressorListEle.Descendants("SurgeSuppressor"))
                                {
                                    string surgeSuppressorId = CommonHelper.ReadAttribute(surgeSuppressorEle, "id", false);
                                    SurgeSuppressorMetadataModel surgeSuppressorMetadataModel = _surgeSuppressorModels[surgeSuppressorId];
                                    if (surgeSuppressorMetadataModel == null)
                                    {
                                        throw new InvalidFileException("Invalid surge suppressor id : " + surgeSuppressorId + "for device model:" + modelId);
                                    }
                                    accessoryGroup.SurgeSuppressorList.Add(surgeSuppressorMetadataModel);
                                }
                            }

                            IEnumerable<XElement> withSurgeProtectionListEle = accessoryGroupEle.Descendants("WithSurgeProtection");
                            if (withSurgeProtectionListEle.Count() != 0)
                            {
                                // Each iteration overwrites the flow, so with several
                                // WithSurgeProtection elements the last one's attributes win. The
                                // whole element list is passed as the parent, so that flow gathers
                                // adapters and cables from all of them.
                                foreach (XElement withSurEle in withSurgeProtectionListEle)
                                {
                                    accessoryGroup.WithSurgeProtectionFlow = SetSurgeProtectionFlowModel(withSurEle, withSurgeProtectionListEle);
                                }
                            }
                            IEnumerable<XElement> withoutSurgeProtectionListEle = accessoryGroupEle.Descendants("WithoutSurgeProtection");
                            if (withoutSurgeProtectionListEle.Count() != 0)
                            {
                                foreach (XElement withoutSurEle in withoutSurgeProtectionListEle)
                                {
                                    // Same overwrite behavior as above for WithoutSurgeProtection:
                                    // attributes come from the last element, adapters and cables
                                    // from all of them.
                                    accessoryGroup.WithoutSurgeProtectionFlow = SetSurgeProtectionFlowModel(withoutSurEle, withoutSurgeProtectionListEle);
                                }
                            }
                            accessoryGroupList.Add(accessoryGroup);
                        }
                        // Groups are stored under the radio id read from the XML. The id is parsed
                        // with Convert.ToInt32, so non-numeric text fails the read.
                        modelMetadataModel.AccessoryCompatibilityModel.Radios.Add(radioId, accessoryGroupList);
                    }
                }
                return FILE_READ_SUCCEED;
            }
            catch
            {
                this.ClearAllDictionaries();
                return FILE_READ_FAILED;
            }
        }

        /// <summary>
        /// Builds one surge protection flow. defaultAdapter and hasExtensionCableDependency come
        /// from surgeProtectionElement, while adapters and extension cables come from every element
        /// in surgeProtectionParentElement. It has no catch of its own: an InvalidFileException or
        /// parse error reaches the calling reader's catch and clears everything.
        /// </summary>
        private SurgeProtectionFlowModel SetSurgeProtectionFlowModel(XElement surgeProtectionElement, IEnumerable<XElement> surgeProtectionParentElement)
        {
            SurgeProtectionFlowModel surgeProtection = new SurgeProtectionFlowModel();
            surgeProtection.AdapterList = new List<AdapterCompactibilityModel>();
            surgeProtection.CableList = new List<CableMetadataModel>();
            // defaultAdapter is optional, but when given it must name a loaded adapter.
            string defaultAdapterId = CommonHelper.ReadAttribute(surgeProtectionElement, "defaultAdapter", true);
            if (defaultAdapterId != null)
            {
                surgeProtection.DefaultAdapter = _adapterModels[defaultAdapterId];
                if (surgeProtection.DefaultAdapter == null)
                {
                    throw new InvalidFileException("Invalid default adapter id : " + defaultAdapterId);
                }
            }
            // When the attribute is absent and read as null, Convert.ToBoolean gives false, so the
            // dependency fields on adapters are skipped.
            surgeProtection.HasExtensionCableDependency = Convert.ToBoolean(CommonHelper.ReadAttribute(surgeProtectionElement, "hasExtensionCableDependency", true));
            IEnumerable<XElement> surgeProtectionAdapterListEle = surgeProtectionParentElement.Descendants("Adapters");
            foreach (XElement adapterEle in surgeProtectionAdapterListEle.Descendants("Adapter"))
            {
                AdapterCompactibilityModel adapterCompactibilityModel = new AdapterCompactibilityModel();
                string adapterId = CommonHelper.ReadAttribute(adapterEle, "id", false);
                adapterCompactibilityModel.AdapterMetadataModel = _adapterModels[adapterId];
                if (adapterCompactibilityModel.AdapterMetadataModel == null)
                {
                    throw new InvalidFileException("Invalid adapter id : " + adapterId);
                }
                // SupportedRegions is written onto the shared AdapterMetadataModel from
                // _adapterModels, not onto the per-flow wrapper. Every flow and model that
                // references the adapter sees the value from the last Adapter element that set it.
                if (CommonHelper.CheckAttributeExist(adapterEle, "SupportedRegions"))
                {
                    adapterCompactibilityModel.AdapterMetadataModel.SupportedRegions = CommonHelper.ReadAttribute(adapterEle, "SupportedRegions", false);
                }
                if (surgeProtection.HasExtensionCableDependency)
                {
                    // extensionCableNotSupported is negated. The value true gives
                    // SupportsExtensionCable false, and an absent attribute, if read as null,
                    // converts to false and so gives true. dependsOn goes through Convert.ToByte,
                    // so a value above 255 throws and fails the read.
                    adapterCompactibilityModel.SupportsExtensionCable = !Convert.ToBoolean(CommonHelper.ReadAttribute(adapterEle, "extensionCableNotSupported", true));
                    adapterCompactibilityModel.DependsOn = Convert.ToByte(CommonHelper.ReadAttribute(adapterEle, "dependsOn", true));
                }
                surgeProtection.AdapterList.Add(adapterCompactibilityModel);
            }

            // Extension cables must all resolve against _cableModels. They are gathered from every
            // element in the parent list, like the adapters.
            IEnumerable<XElement> extensionCablesListEle = surgeProtectionParentElement.Descendants("ExtensionCables");
            foreach (XElement extensionCableEle in extensionCablesListEle.Descendants("ExtensionCable"))
            {
                string extensionCableId = CommonHelper.ReadAttribute(extensionCableEle, "id", false);
                CableMetadataModel cableMetadataModel = _cableModels[extensionCableId];
                if (cableMetadataModel == null)
                {
                    throw new InvalidFileException("Invalid adapter id : " + extensionCableId);
                }
                surgeProtection.CableList.Add(cableMetadataModel);
            }
            return surgeProtection;
        }

        /// <summary>
        /// Empties all nine dictionaries in place. Every reader calls it on failure, so a failure
        /// in any section also discards sections loaded earlier.
        /// </summary>
        private void ClearAllDictionaries()
        {
            _regionDictionary.Clear();
            _productLineDictionary.Clear();
            _models.Clear();
            _adapterModels.Clear();
            _antennaModels.Clear();
            _cableModels.Clear();
            _surgeSuppressorModels.Clear();
            _expansionModules.Clear();
            _wallMountingKitModels.Clear();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Reads every section from one document whose root has a child element per section, in
        /// dependency order, and returns BUNDLE_READ_FAILED at the first failed section. A missing
        /// section gives a null element, and the reader throws on it, clears everything and fails.
        /// </summary>
        public byte ValidateConfigurationFilesWithBundle(XDocument xmlDoc)
        {
            // Starts from empty dictionaries so entries from an earlier read are not mixed with
            // this bundle's entries.
            ClearAllDictionaries();

            XElement configElement;
            // Each reader gets only its own section element. This keeps Descendants-based readers
            // such as regions and product lines from picking up same-named reference elements in
            // other sections.
            configElement = xmlDoc.Root.Element("RegionConfig");
            byte result = ReadRegionConfigXml(configElement);
            if (result == FILE_READ_FAILED)
            {
                return BUNDLE_READ_FAILED;
            }

            configElement = xmlDoc.Root.Element("ProductLineConfig");
            // Passing true makes product lines also require their image file in
            // MetadataRepository's image data.
            result = ReadProductLineConfig(configElement, true);
            if (result == FILE_READ_FAILED)
            {
                return BUNDLE_READ_FAILED;
            }

            configElement = xmlDoc.Root.Element("DeviceModelConfig");
            // Device models must follow regions and product lines because they resolve references
            // against both dictionaries.
            result = ReadDeviceModelConfigXml(configElement);
            if (result == FILE_READ_FAILED)
            {
                return BUNDLE_READ_FAILED;
            }

            configElement = xmlDoc.Root.Element("AdapterConfig");
            result = ReadAdapterConfigXml(configElement);
            if (result == FILE_READ_FAILED)
            {
                return BUNDLE_READ_FAILED;
            }

            configElement = xmlDoc.Root.Element("AntennaConfig");
            result = ReadAntennaConfigXml(configElement);
            if (result == FILE_READ_FAILED)
            {
                return BUNDLE_READ_FAILED;
            }

            configElement = xmlDoc.Root.Element("CableConfig");
            result = ReadCableConfigXml(configElement);
            if (result == FILE_READ_FAILED)
            {
                return BUNDLE_READ_FAILED;
            }

            configElement = xmlDoc.Root.Element("SurgeSuppressorConfig");
            result = ReadSurgeSuppressorConfigXml(configElement);
            if (result == FILE_READ_FAILED)
            {
                return BUNDLE_READ_FAILED;
            }

            configElement = xmlDoc.Root.Element("ExpansionModuleConfig");
            result = ReadExpansionModuleConfigXml(configElement);
            if (result == FILE_READ_FAILED)
            {
                return BUNDLE_READ_FAILED;
            }

            configElement = xmlDoc.Root.Element("WallMountingKitConfig");
            result = ReadWallMountingKitConfigXml(configElement);
            if (result == FILE_READ_FAILED)
            {
                return BUNDLE_READ_FAILED;
            }

            configElement = xmlDoc.Root.Element("AccessoryCompatibility");
            // Compatibility runs last because it resolves models, adapters, antennas, cables,
            // surge suppressors, expansion modules and wall kits by id.
            result = ReadAccessoryCompatibilityXml(configElement);
            if (result == FILE_READ_FAILED)
            {
                return BUNDLE_READ_FAILED;
            }

            return BUNDLE_READ_SUCCEED;
        }

        /// <summary>
        /// Loads each section from its own resource file and passes the document root to the
        /// matching reader, in the same dependency order as the bundle path. Reader results are
        /// discarded, so a failed reader clears the dictionaries while the later readers still run
        /// and may fill some of them again. Exceptions from loading a stream are not caught here.
        /// </summary>
        public void ValidateConfigurationFilesWithoutBundle()
        {
            XDocument xmlDoc = XDocument.Load(ResourceManager.GetDataFolderResourceStream("RegionConfig.xml"));
            // The root of each separate file plays the role of the bundle's section element. For
            // the accessory readers, its first child must therefore be the named container, such
            // as Adapters.
            ReadRegionConfigXml(xmlDoc.Root);

            xmlDoc = XDocument.Load(ResourceManager.GetDataFolderResourceStream("ProductLineConfig.Xml"));
            // false skips the image lookup in MetadataRepository when reading standalone files.
            ReadProductLineConfig(xmlDoc.Root, false);

            xmlDoc = XDocument.Load(ResourceManager.GetDataFolderResourceStream("DeviceModelConfig.Xml"));
            ReadDeviceModelConfigXml(xmlDoc.Root);

            xmlDoc = XDocument.Load(ResourceManager.GetDataFolderResourceStream("AdapterConfig.xml"));
            ReadAdapterConfigXml(xmlDoc.Root);

            xmlDoc = XDocument.Load(ResourceManager.GetDataFolderResourceStream("AntennaConfig.xml"));
            ReadAntennaConfigXml(xmlDoc.Root);

            xmlDoc = XDocument.Load(ResourceManager.GetDataFolderResourceStream("CableConfig.xml"));
            ReadCableConfigXml(xmlDoc.Root);

            xmlDoc = XDocument.Load(ResourceManager.GetDataFolderResourceStream("SurgeSuppressorConfig.xml"));
            ReadSurgeSuppressorConfigXml(xmlDoc.Root);

            xmlDoc = XDocument.Load(ResourceManager.GetDataFolderResourceStream("ExpansionModuleConfig.xml"));
            ReadExpansionModuleConfigXml(xmlDoc.Root);

            xmlDoc = XDocument.Load(ResourceManager.GetDataFolderResourceStream("WallMountingKitConfig.xml"));
            ReadWallMountingKitConfigXml(xmlDoc.Root);

            xmlDoc = XDocument.Load(ResourceManager.GetDataFolderResourceStream("AccessoryCompatibility.xml"));
            ReadAccessoryCompatibilityXml(xmlDoc.Root);
        }

        #endregion
    }
}
