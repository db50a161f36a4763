/*
 * Opens a saved network-plan project from a stream. It checks a 20-byte checksum over the rest of
 * the data, reads a binary header of product code and version fields, then AES-decrypts an XML
 * floor plan and reads an optional floor-plan image stored right after it.
 * ValidateAndOpenNetworkPlan drives this flow and returns one of the byte status codes declared
 * below, writing either a version string or warning text into its ref message. ReadFloorPlanXml
 * turns the XML into an OpenProjectModel, checking region, product line, device models, radios and
 * accessories against MetadataRepository, and records unsupported devices and accessories rather
 * than rejecting the file. ResetNetworkIds and then SetOpenProjectModelToGlobalDataModel copy the
 * parsed result into the shared AppRepository singleton and the LocationMap view.
 */
namespace TORTARIX.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Xml.Linq;
    using TORTARIX.Models;
    using TORTARIX.Repository;
    using TORTARIX.Views.Map;
    using System.Windows.Media.Imaging;

    public class OpenProjectHelper
    {
        /// <summary>
        /// Status codes returned as a byte by ValidateAndOpenNetworkPlan, or stored in
        /// OpenProjectModel.ReturnStatus while the XML is read; callers compare the returned byte
        /// against these values.
        /// </summary>
        public const byte FILE_OPEN_SUCCESS = 0;
        public const byte FILE_OPEN_SUCCESS_WITH_UNSUPPORTED_ITEMS = 1;
        public const byte FILE_CORRUPT = 2;
        public const byte INVALID_FILE = 3;
        public const byte HIGHER_VERSION_NOT_SUPPORTED = 4;
        public const byte MINIUM_VERSION_NOT_SUPPORTED = 5;
        public const byte PRODUCT_LINE_NOT_SUPPORTED = 6;
        public const byte REGION_CODE_NOT_SUPPORTED = 7;
        /// <summary>
        /// Internal marker set on OpenProjectModel.ReturnStatus whenever any item is skipped during
        /// parsing; ValidateAndOpenNetworkPlan turns it into
        /// FILE_OPEN_SUCCESS_WITH_UNSUPPORTED_ITEMS (1) before returning, so this value is not
        /// handed back to the caller from that method.
        /// </summary>
        public const byte HAS_UNSUPPORTED_ITEMS = 8;
        public const byte UNKNOWN_ERROR = 9;

        /// <summary>
        /// Validates the binary envelope in a fixed order (size, checksum, header length, product
        /// code, upper and lower version bounds), then decrypts and applies the project. The stream
        /// is expected to start at position 0, because the checksum is read from the current
        /// position while later seeks are absolute. On a version rejection, message receives the
        /// file's version text; on success with skipped items, it receives the warning text from
        /// GetMessage; otherwise it is left unchanged.
        /// </summary>
        public static byte ValidateAndOpenNetworkPlan(LocationMap locationMapView, Stream dataStream, ref string message)
        {
            // A stream shorter than the fixed header cannot hold the checksum and header fields
            // that are read next, so it is rejected before any read.
            if (dataStream.Length < ConsoleConstants.PROJECT_FILE_HEADER_LENGHT)
            {
                return OpenProjectHelper.INVALID_FILE;
            }

            BinaryReader reader = new BinaryReader(dataStream);
            // The first 20 bytes hold the stored checksum; everything after them, header included,
            // is what the checksum covers. For a 1000-byte stream, 20 bytes are read here and 980
            // bytes on the next line.
            byte[] fileCheckSum = reader.ReadBytes(20);
            byte[] restData = reader.ReadBytes((int)dataStream.Length - 20);
            byte[] checkSum = CommonHelper.GetChecksum(restData);

            // check file corrupt or not
            for (int index = 0; index < 20; index++)
            {
                // A single differing byte among the 20 marks the file corrupt; this check runs
                // before any header field is trusted.
                if (fileCheckSum[index] != checkSum[index])
                {
                    return OpenProjectHelper.FILE_CORRUPT;
                }
            }

            // Rewinds to just past the checksum, because reading restData moved the reader to the
            // end of the stream.
            dataStream.Seek(20, SeekOrigin.Begin);

            // The header length stored at offset 20 must equal the constant the application
            // expects; the same value is later used as the absolute offset of the encrypted
            // payload.
            ushort fileHeaderLength = reader.ReadUInt16();

            if (fileHeaderLength != ConsoleConstants.PROJECT_FILE_HEADER_LENGHT)
            {
                return OpenProjectHelper.INVALID_FILE;
            }

            // The product code at offset 22 must match the running product, so files saved by a
            // different product are reported as invalid rather than corrupt.
            ushort productCode = reader.ReadUInt16();
            if (productCode != MetadataRepository.Instance.ProductInfo.ProductCode)
            {
                return OpenProjectHelper.INVALID_FILE;
            }

            ushort fileMajorVersion,
                fileMinorVersion,
                fileBuildRevisionNumber;
            char characterRevisionNumber;
            // Header layout after the product code: major and minor as UInt16, a revision
            // character read with the reader's default encoding, a numeric revision as UInt16,
            // then the build number as UInt16.
            fileMajorVersion = reader.ReadUInt16();
            fileMinorVersion = reader.ReadUInt16();
            characterRevisionNumber = reader.ReadChar();
            ushort? numberRevisionNumber = reader.ReadUInt16();
            fileBuildRevisionNumber = reader.ReadUInt16();

            // Only major, minor and build take part in the comparisons; System.Version compares
            // them in that order. For example, file 2.1.5 against product 2.1.3 is higher and is
            // rejected, while 2.0.9 against 2.1.0 is lower.
            Version currentFileVersion = new Version(fileMajorVersion, fileMinorVersion, fileBuildRevisionNumber);
            Version currentProductCodeVersion = new Version(MetadataRepository.Instance.ProductInfo.MajorVersion, MetadataRepository.Instance.ProductInfo.MinorVersion, MetadataRepository.Instance.ProductInfo.BuildRevisionNumber);

            // check file version is higher
            if (currentFileVersion > currentProductCodeVersion)
            {
                // The message shows major.minor followed by the character and numeric revision,
                // not the build number. Major 2, minor 1, character 'b' and number 4 give
                // "2.1.b4".
                message = fileMajorVersion.ToString() + "." + fileMinorVersion.ToString() + "." + characterRevisionNumber.ToString() + numberRevisionNumber.ToString();
                return OpenProjectHelper.HIGHER_VERSION_NOT_SUPPORTED;
            }

            // The oldest readable file version comes from product metadata; files below it are
            // refused in the same way newer files are refused above.
            Version supportedFileVersion = new Version(MetadataRepository.Instance.ProductInfo.SupportedFileMajorVersion, MetadataRepository.Instance.ProductInfo.SupportedFileMinorVersion, MetadataRepository.Instance.ProductInfo.SupportedFileBuildRevisionNumber);

            if (currentFileVersion < supportedFileVersion)
            {
                message = fileMajorVersion.ToString() + "." + fileMinorVersion.ToString() + "." + characterRevisionNumber.ToString() + numberRevisionNumber.ToString();
                return OpenProjectHelper.MINIUM_VERSION_NOT_SUPPORTED;
            }

            // The two payload lengths come last in the header: first the encrypted XML size, then
            // the image size. The image bytes follow the XML bytes directly.
            uint floorPlanXmlDataLength = reader.ReadUInt32();
            uint floorPlanImageLength = reader.ReadUInt32();

            // Jumps to the end of the header so that reading starts at the encrypted XML, whatever
            // padding lies between the last header field and the header length.
            dataStream.Seek(fileHeaderLength, SeekOrigin.Begin);

            byte[] EncryptionKey = CommonHelper.GetByteCollectionOfKeyValues();
            byte[] EncryptionIVValue = CommonHelper.GetByteCollectionOfIVValues();

            // The global model and the map are reset here, before decryption or parsing, so every
            // return from this point on happens after these resets have already run.
            AppRepository.Instance.ResetGlobalModel();
            locationMapView.ResetMap();

            // A file with no XML payload skips everything below and ends with UNKNOWN_ERROR, even
            // if an image length is present.
            if (floorPlanXmlDataLength > 0)
            {
                byte[] floorPlanXmlData = reader.ReadBytes((int)floorPlanXmlDataLength);
                string xmlData = null;
                try
                {
                    // Any exception raised during decryption is mapped to UNKNOWN_ERROR.
                    // Exceptions from the XML parsing that follows are not caught here and
                    // propagate to the caller.
                    xmlData = CryptoHelper.DecryptStringByAES(floorPlanXmlData, EncryptionKey, EncryptionIVValue);
                }
                catch (Exception ex)
                {
                    return OpenProjectHelper.UNKNOWN_ERROR;
                }
                OpenProjectModel openProjectModel = ReadFloorPlanXml(locationMapView, xmlData);

                // IsProjectOpenSuccessfully is set only at the end of ReadFloorPlanXml, so this
                // branch returns the region or product-line rejection code that ReadFloorPlanXml
                // stored before returning early.
                if (!openProjectModel.IsProjectOpenSuccessfully)
                {
                    return openProjectModel.ReturnStatus;
                }

                // Network ids are reconciled on the freshly loaded radios before the model is
                // published to the global repository.
                OpenProjectHelper.ResetNetworkIds(openProjectModel);

                if (openProjectModel.ReturnStatus == HAS_UNSUPPORTED_ITEMS)
                {
                    // The warning text is built now, while the unsupported-item lists are still
                    // held on the local model.
                    message = OpenProjectHelper.GetMessage(openProjectModel);
                }

                // Global state is filled before the image is applied, because the image fields
                // below are written onto the same AppRepository floor-plan model.
                SetOpenProjectModelToGlobalDataModel(openProjectModel, locationMapView);

                if (floorPlanImageLength > 0)
                {
                    // The reader now sits right after the XML bytes, so the image is read from the
                    // position where the XML ended. The raw bytes are kept for later use, and a
                    // decoded BitmapImage is kept for display.
                    byte[] floorPlanImage = reader.ReadBytes((int)floorPlanImageLength);
                    AppRepository.Instance.CurrentFloorPlanModel.UseFloorPlanImage = true;
                    AppRepository.Instance.CurrentFloorPlanModel.FloorPlanImageBytes = floorPlanImage;
                    BitmapImage bitmapImage = new BitmapImage();
                    bitmapImage.BeginInit();
                    bitmapImage.StreamSource = new MemoryStream(floorPlanImage);
                    bitmapImage.EndInit();
                    AppRepository.Instance.CurrentFloorPlanModel.FloorPlanImage = bitmapImage;
                }
                else
                {
                    // Without an image, all three image fields are cleared so that nothing from a
                    // previously open project remains.
                    AppRepository.Instance.CurrentFloorPlanModel.UseFloorPlanImage = false;
                    AppRepository.Instance.CurrentFloorPlanModel.FloorPlanImageBytes = null;
                    AppRepository.Instance.CurrentFloorPlanModel.FloorPlanImage = null;
                }

                // Maps the internal HAS_UNSUPPORTED_ITEMS marker to the public partial-success
                // code.
                if (openProjectModel.ReturnStatus == HAS_UNSUPPORTED_ITEMS)
                {
                    return OpenProjectHelper.FILE_OPEN_SUCCESS_WITH_UNSUPPORTED_ITEMS;
                }
                else
                {
                    return OpenProjectHelper.FILE_OPEN_SUCCESS;
                }
            }

            return OpenProjectHelper.UNKNOWN_ERROR;
        }

        /// <summary>
        /// Builds an OpenProjectModel from the decrypted XML without touching the map view. It
        /// reads floor-plan attributes from the root, validates the NewPlan region and product line
        /// (returning early on either), derives the selectable models, then walks each device, its
        /// wall mounting kit, expansion modules and radios. An unsupported item is recorded in one
        /// of the UnSupported collections and sets ReturnStatus to HAS_UNSUPPORTED_ITEMS. A device
        /// whose model is unsupported is skipped entirely; a device that keeps only some of its
        /// settings is still added.
        /// </summary>
        private static OpenProjectModel ReadFloorPlanXml(LocationMap locationMapView, string xmlDataString)
        {
            OpenProjectModel openProjectModel = new OpenProjectModel();

            // Malformed XML makes Parse throw. Because Element returns null for a missing child, a
            // missing Devices, NewPlan or per-device Radios element also ends in an exception
            // rather than a status code.
            XDocument xDoc = System.Xml.Linq.XDocument.Parse(xmlDataString);
            XElement xElem = xDoc.Document.Root;

            /* getting FloorPlan Xml tags */
            IEnumerable<XElement> Devices = xElem.Element("Devices").Elements();

            // The image path is optional and is read only when the root carries the attribute, so
            // it stays at the model's default otherwise.
            if (xElem.Attribute("FloorPlanImagePath") != null)
            {
                openProjectModel.CurrentFloorPlanModel.FloorPlanImagePath = Convert.ToString(CommonHelper.ReadAttribute(xElem, "FloorPlanImagePath", false));
            }

            openProjectModel.CurrentFloorPlanModel.FontColor = Convert.ToString(CommonHelper.ReadAttribute(xElem, "fontColor", false));
            openProjectModel.CurrentFloorPlanModel.BackgroundColor = Convert.ToString(CommonHelper.ReadAttribute(xElem, "backgroundColor", false));
            openProjectModel.CurrentFloorPlanModel.Unit = Convert.ToInt32(CommonHelper.ReadAttribute(xElem, "unit", false));
            openProjectModel.CurrentFloorPlanModel.DimensionX = Convert.ToSingle(CommonHelper.ReadAttribute(xElem, "dimX", false));
            openProjectModel.CurrentFloorPlanModel.DimensionY = Convert.ToSingle(CommonHelper.ReadAttribute(xElem, "dimY", false));
            openProjectModel.FloorPlanOpacity = Convert.ToDouble(CommonHelper.ReadAttribute(xElem, "opacity", false));
            openProjectModel.CurrentFloorPlanModel.UseGpsCoordinate = Convert.ToBoolean(CommonHelper.ReadAttribute(xElem, "useGps", false));
            double latitude, longitude;
            // Latitude and longitude are read only when useGps is true; they become the map centre
            // used later to derive each device's GPS position.
            if (openProjectModel.CurrentFloorPlanModel.UseGpsCoordinate)
            {
                latitude = Convert.ToDouble(CommonHelper.ReadAttribute(xElem, "latitude", false));
                longitude = Convert.ToDouble(CommonHelper.ReadAttribute(xElem, "longitude", false));
                openProjectModel.CurrentFloorPlanModel.GpsCenterMapCoordinate = new Tuple<double, double>(latitude, longitude);
            }

            XElement xNewPlan = xElem.Element("NewPlan");
            NewPlanModel newPlanModel = new NewPlanModel();
            // Region is checked before product line, so a file with both unsupported reports
            // REGION_CODE_NOT_SUPPORTED.
            bool isRegionSupported = MetadataRepository.Instance.RegionDictionary.ContainsKey(CommonHelper.ReadAttribute(xNewPlan, "region", false));

            // validate region code
            if (!isRegionSupported)
            {
                openProjectModel.ReturnStatus = OpenProjectHelper.REGION_CODE_NOT_SUPPORTED;
                return openProjectModel;
            }

            ProductLineModel selectedProductLine = null;
            // The product-line lookup both validates the value and yields the ProductLineModel
            // stored on the new plan.
            bool isProductLineSupported = MetadataRepository.Instance.ProductLineDictionary.TryGetValue(CommonHelper.ReadAttribute(xNewPlan, "productLine", false), out selectedProductLine);

            // validate product line
            if (!isProductLineSupported)
            {
                openProjectModel.ReturnStatus = OpenProjectHelper.PRODUCT_LINE_NOT_SUPPORTED;
                return openProjectModel;
            }

            newPlanModel.RegionCode = Convert.ToString(CommonHelper.ReadAttribute(xNewPlan, "region", false));
            newPlanModel.SelectedProductLine = selectedProductLine;
            // flowBasedOnRegion and masterInterface are optional. Each is read with false only
            // after the probing read with true returns non-null; when absent, the NewPlanModel
            // defaults remain.
            if (CommonHelper.ReadAttribute(xNewPlan, "flowBasedOnRegion", true) != null)
            {
                newPlanModel.FlowBasedOnRegion = Convert.ToBoolean(CommonHelper.ReadAttribute(xNewPlan, "flowBasedOnRegion", false));
            }

            if (CommonHelper.ReadAttribute(xNewPlan, "masterInterface", true) != null)
            {
                newPlanModel.SelectedMasterInterface = Convert.ToString(CommonHelper.ReadAttribute(xNewPlan, "masterInterface", false));
            }

            newPlanModel.MinDeviceCount = Convert.ToInt32(CommonHelper.ReadAttribute(xNewPlan, "minDeviceCount", false));
            newPlanModel.MaxDeviceCount = Convert.ToInt32(CommonHelper.ReadAttribute(xNewPlan, "maxDeviceCount", false));
            // Each child of Frequencies and SlaveInterfaces gives its value attribute as a key
            // marked true in the plan's selection collection; a missing container leaves the
            // selection as it was.
            if (xNewPlan.Element("Frequencies") != null)
            {
                IEnumerable<XElement> Frequencies = xNewPlan.Element("Frequencies").Elements();

                foreach (XElement element in Frequencies)
                {
                    newPlanModel.SelectedFrequencies.Add(element.Attribute("value").Value, true);
                }
            }

            if (xNewPlan.Element("SlaveInterfaces") != null)
            {
                IEnumerable<XElement> SlaveInterfaces = xNewPlan.Element("SlaveInterfaces").Elements();

                foreach (XElement element in SlaveInterfaces)
                {
                    newPlanModel.SelectedSlaveInterfaces.Add(element.Attribute("value").Value, true);
                }
            }

            openProjectModel.NewPlanModel = newPlanModel;

            // SelectedModels must be derived after NewPlanModel is fully populated, because the
            // filter and the selection both read the plan's region, product line, frequencies and
            // interfaces. The device check below depends on this result.
            List<FilteredProductLine> filteredProductLines = CommonHelper.FilterProductLine(openProjectModel.NewPlanModel, true);
            openProjectModel.SelectedModels = CommonHelper.SelectProductLine(openProjectModel.NewPlanModel, filteredProductLines);

            int deviceId;
            string deviceName;
            foreach (XElement device in Devices)
            {
                string modelId = CommonHelper.ReadAttribute(device, "modelId", false);
                deviceId = Convert.ToInt32(CommonHelper.ReadAttribute(device, "id", false));
                deviceName = CommonHelper.ReadAttribute(device, "name", false);

                // validate Device
                if (openProjectModel.SelectedModels.Where(item => item.Value.ModelId == modelId).Count() == 0)
                {
                    UnSupportedDeviceModel unSupportedDevice = new UnSupportedDeviceModel();
                    unSupportedDevice.ID = deviceId;
                    unSupportedDevice.Name = deviceName;
                    openProjectModel.UnSupportedDevicesList.Add(unSupportedDevice);
                    openProjectModel.ReturnStatus = OpenProjectHelper.HAS_UNSUPPORTED_ITEMS;
                    continue;
                }

                ModelMetadataModel modelMetadata = MetadataRepository.Instance.Models.TryGetValue(modelId);
                DeviceModel deviceModel = new DeviceModel(modelMetadata, deviceId);
                deviceModel.DeviceName = deviceName;
                // corX and corY are floor-plan coordinates. When GPS is used,
                // SetOpenProjectModelToGlobalDataModel later converts them relative to the plan
                // centre.
                deviceModel.DeviceCoordinate = new Point(Convert.ToDouble(CommonHelper.ReadAttribute(device, "corX", false)), Convert.ToDouble(CommonHelper.ReadAttribute(device, "corY", false)));

                // Wall Mounting Kit
                if (CommonHelper.ReadAttribute(device, "wallMountingKit", true) != null)
                {
                    bool WallMountingKitSupported = false;
                    string wallMountingKit = CommonHelper.ReadAttribute(device, "wallMountingKit", false);

                    // A wall mounting kit is accepted only if the repository knows its id and the
                    // device's own compatibility list contains it. Otherwise the id is recorded
                    // once, and the device keeps no kit.
                    if (MetadataRepository.Instance.WallMountingKitModels.ContainsKey(wallMountingKit) && deviceModel.DeviceMetadata.AccessoryCompatibilityModel != null && deviceModel.DeviceMetadata.AccessoryCompatibilityModel.WallMountingKitList != null)
                    {
                        List<WallMountingKitMetadataModel> matchedWallMountingKit = deviceModel.DeviceMetadata.AccessoryCompatibilityModel.WallMountingKitList;
                        if (matchedWallMountingKit.Where(item => item.Id == wallMountingKit).Count() > 0)
                        {
                            WallMountingKitSupported = true;
                        }
                    }

                    if (WallMountingKitSupported)
                    {
                        deviceModel.WallMountingKit = new WallMountingKitModel(MetadataRepository.Instance.WallMountingKitModels.TryGetValue(wallMountingKit));
                    }
                    else
                    {
                        openProjectModel.ReturnStatus = OpenProjectHelper.HAS_UNSUPPORTED_ITEMS;
                        if (!openProjectModel.UnSupportedWallMountingKit.Contains(wallMountingKit))
                        {
                            openProjectModel.UnSupportedWallMountingKit.Add(wallMountingKit);
                        }
                    }
                }

                // Expansion Module
                if (device.Element("ExpansionModules") != null)
                {
                    // For each listed expansion module that is known and compatible, the quantity
                    // is written onto the matching entry already held by
                    // deviceModel.ExpansionModules; unknown or incompatible ids are recorded once
                    // each.
                    IEnumerable<XElement> ExpansionModules = device.Element("ExpansionModules").Elements();

                    foreach (XElement ele in ExpansionModules)
                    {
                        bool isExpansionModuleSupported = false;
                        string expansionModuleId = CommonHelper.ReadAttribute(ele, "id", false);

                        if (MetadataRepository.Instance.ExpansionModules.ContainsKey(expansionModuleId) && deviceModel.DeviceMetadata.AccessoryCompatibilityModel != null && deviceModel.DeviceMetadata.AccessoryCompatibilityModel.ExpansionModuleList != null)
                        {
                            List<ExpansionModuleMetadataModel> matchedModels = deviceModel.DeviceMetadata.AccessoryCompatibilityModel.ExpansionModuleList;
                            if (matchedModels.Where(item => item.Id == expansionModuleId).Count() > 0)
                            {
                                var expansionModule = deviceModel.ExpansionModules.SingleOrDefault(a => a.MetadataModel.Id == expansionModuleId);
                                expansionModule.Quantity = Convert.ToInt32(CommonHelper.ReadAttribute(ele, "quantity", false));
                                isExpansionModuleSupported = true;
                            }
                        }

                        if (!isExpansionModuleSupported)
                        {
                            openProjectModel.ReturnStatus = OpenProjectHelper.HAS_UNSUPPORTED_ITEMS;
                            if (!openProjectModel.UnSupportedExpansionModule.Contains(expansionModuleId))
                            {
                                openProjectModel.UnSupportedExpansionModule.Add(expansionModuleId);
                            }
                        }
                    }
                }

                IEnumerable<XElement> Radios = device.Element("Radios").Elements();
                foreach (XElement radio in Radios)
                {
                    int radioId = Convert.ToInt32(CommonHelper.ReadAttribute(radio, "id", false));
                    // Radio state lives in the global RadioDictionary, keyed from the device and
                    // radio id, so every setting below is written onto that shared RadioModel.
                    RadioModel radioModel = AppRepository.Instance.RadioDictionary[CommonHelper.GetRadioKey(deviceModel, radioId)];
                    if (radioModel == null)
                    {
                        // Missing radios are grouped by model id, and the rest of that radio's
                        // attributes are skipped.
                        if (openProjectModel.UnSupportedDeviceRadio.ContainsKey(modelId))
                        {
                            openProjectModel.UnSupportedDeviceRadio[modelId].Add(Convert.ToString(radioId));
                        }
                        else
                        {
                            openProjectModel.UnSupportedDeviceRadio.Add(modelId, new List<string> { Convert.ToString(radioId) });
                        }

                        openProjectModel.ReturnStatus = OpenProjectHelper.HAS_UNSUPPORTED_ITEMS;
                        continue;
                    }

                    bool isUnsupportedProtocolAvailable = false;
                    bool IsProtocolSupported = false;
                    bool IsOperatingModeSupported = false;

                    string protocol = CommonHelper.ReadAttribute(radio, "protocol", false);
                    // Protocol matching is by exact key. A match sets CurrentProtocol; an unknown
                    // protocol is recorded once per model id and leaves CurrentProtocol unchanged.
                    foreach (KeyValuePair<string, WirelessProtocol> p in radioModel.RadioMetadata.Protocols)
                    {
                        if (protocol == p.Key)
                        {
                            IsProtocolSupported = true;
                            radioModel.CurrentProtocol = p.Value;
                            break;
                        }
                    }

                    if (!IsProtocolSupported)
                    {
                        // isUnsupportedProtocolAvailable is set for a protocol or an
                        // operating-mode mismatch, and it later prevents the saved network id from
                        // being restored.
                        isUnsupportedProtocolAvailable = true;
                        openProjectModel.ReturnStatus = OpenProjectHelper.HAS_UNSUPPORTED_ITEMS;
                        if (openProjectModel.UnSupportedProtocol.ContainsKey(modelId))
                        {
                            if (!openProjectModel.UnSupportedProtocol[modelId].Contains(protocol))
                            {
                                openProjectModel.UnSupportedProtocol[modelId].Add(protocol);
                            }
                        }
                        else
                        {
                            openProjectModel.UnSupportedProtocol.Add(modelId, new List<string> { protocol });
                        }
                    }

                    string operatingMode = CommonHelper.ReadAttribute(radio, "operatingMode", false);
                    // Operating modes are matched by exact Mode string against the radio metadata;
                    // a mismatch is recorded once per model id, in the same way as protocols.
                    foreach (OperatingModeMetadataModel op in radioModel.RadioMetadata.OperatingModes)
                    {
                        if (op.Mode == operatingMode)
                        {
                            radioModel.CurrentOperatingMode = op;
                            IsOperatingModeSupported = true;
                            break;
                        }
                    }

                    if (!IsOperatingModeSupported)
                    {
                        isUnsupportedProtocolAvailable = true;
                        openProjectModel.ReturnStatus = OpenProjectHelper.HAS_UNSUPPORTED_ITEMS;
                        if (openProjectModel.UnSupportedOperatingMode.ContainsKey(modelId))
                        {
                            if (!openProjectModel.UnSupportedOperatingMode[modelId].Contains(operatingMode))
                            {
                                openProjectModel.UnSupportedOperatingMode[modelId].Add(operatingMode);
                            }
                        }
                        else
                        {
                            openProjectModel.UnSupportedOperatingMode.Add(modelId, new List<string> { operatingMode });
                        }
                    }

                    // Accessories are applied before the total accessory gain is computed at the
                    // end of this loop, so the gain reflects the antenna, surge suppressor,
                    // adapter and cable accepted here.
                    SetSupportedUnsupportedAccessories(radio, openProjectModel, deviceModel, radioId);

                    double transmissionPower = Convert.ToDouble(CommonHelper.ReadAttribute(radio, "transmissionPower", false));
                    // Power is accepted only inside the inclusive metadata range; otherwise the
                    // radio keeps its existing value. With a minimum of 5 and a maximum of 20, a
                    // saved 20 is applied and 25 is ignored.
                    if (radioModel.RadioMetadata.TransmissionPowerMin <= transmissionPower && transmissionPower <= radioModel.RadioMetadata.TransmissionPowerMax)
                    {
                        radioModel.TransmissionPower = transmissionPower;
                    }

                    double receiverSensitivity = Convert.ToDouble(CommonHelper.ReadAttribute(radio, "receiverSensitivity", false));
                    // Sensitivity must equal one of the current protocol's supported values
                    // exactly, as a double comparison; with no match, the radio's current
                    // sensitivity stays.
                    foreach (ReceiverSensitivityModel r in radioModel.CurrentProtocol.ReceiverSensitivitySupported)
                    {
                        if (receiverSensitivity == r.ReceiverSensitivity)
                        {
                            radioModel.ReceiverSensitivity = r;
                            break;
                        }
                    }

                    // The network id is restored only when both protocol and operating mode
                    // matched and the attribute is present. ResetNetworkIds may clear it again
                    // later.
                    if (!isUnsupportedProtocolAvailable && CommonHelper.ReadAttribute(radio, "networkId", true) != null)
                    {
                        radioModel.NetworkId = CommonHelper.ReadAttribute(radio, "networkId", false);
                    }

                    // The operating frequency string is copied as read, with no check against
                    // metadata.
                    radioModel.OperatingFrequency = CommonHelper.ReadAttribute(radio, "operatingFrequency", false);
                    AccessoriesHelper.SetTotalAccessoryGain(radioModel);
                }

                // Add the Device to the project's device dictionary
                openProjectModel.DeviceDictionary.Add(deviceModel.DeviceKey, deviceModel);
            }

            // Reaching this line means every device was processed, so the open succeeds even when
            // ReturnStatus carries HAS_UNSUPPORTED_ITEMS.
            openProjectModel.IsProjectOpenSuccessfully = true;

            return openProjectModel;
        }

        /// <summary>
        /// Publishes the parsed project into AppRepository and the map view. Floor-plan settings
        /// and the plan come first, then devices and selected models are copied entry by entry, and
        /// the device grid is refreshed last so that it sees the complete data.
        /// </summary>
        private static void SetOpenProjectModelToGlobalDataModel(OpenProjectModel openProjectModel, LocationMap locationMap)
        {
            // SelectedModels is cleared here because entries are added one by one below.
            // DeviceDictionary is only appended to and relies on the earlier global reset.
            AppRepository.Instance.SelectedModels.Clear();

            locationMap.FloorPlanOpacity = openProjectModel.FloorPlanOpacity;
            AppRepository.Instance.CurrentFloorPlanModel.FloorPlanImagePath = openProjectModel.CurrentFloorPlanModel.FloorPlanImagePath;
            AppRepository.Instance.CurrentFloorPlanModel.FontColor = openProjectModel.CurrentFloorPlanModel.FontColor;
            AppRepository.Instance.CurrentFloorPlanModel.BackgroundColor = openProjectModel.CurrentFloorPlanModel.BackgroundColor;
            AppRepository.Instance.CurrentFloorPlanModel.Unit = openProjectModel.CurrentFloorPlanModel.Unit;
            AppRepository.Instance.CurrentFloorPlanModel.DimensionX = openProjectModel.CurrentFloorPlanModel.DimensionX;
            AppRepository.Instance.CurrentFloorPlanModel.DimensionY = openProjectModel.CurrentFloorPlanModel.DimensionY;
            AppRepository.Instance.CurrentFloorPlanModel.UseGpsCoordinate = openProjectModel.CurrentFloorPlanModel.UseGpsCoordinate;
            if (openProjectModel.CurrentFloorPlanModel.UseGpsCoordinate)
            {
                AppRepository.Instance.CurrentFloorPlanModel.GpsCenterMapCoordinate = openProjectModel.CurrentFloorPlanModel.GpsCenterMapCoordinate;
                foreach (KeyValuePair<string, DeviceModel> kvp in openProjectModel.DeviceDictionary)
                {
                    // Plan coordinates have their origin at the top left with Y pointing down; the
                    // offset is taken from the plan centre with Y pointing up. With dimX 100, dimY
                    // 60 and a device at (70, 10), the offset is (20, 20) from the GPS centre.
                    kvp.Value.DeviceGPSCoordinate = GPSHelper.GetGPSCoordinate(AppRepository.Instance.CurrentFloorPlanModel.GpsCenterMapCoordinate.Item1, AppRepository.Instance.CurrentFloorPlanModel.GpsCenterMapCoordinate.Item2,
                        new Point(kvp.Value.DeviceCoordinate.X - AppRepository.Instance.CurrentFloorPlanModel.DimensionX / 2f, AppRepository.Instance.CurrentFloorPlanModel.DimensionY / 2f - kvp.Value.DeviceCoordinate.Y));
                }
            }

            AppRepository.Instance.NewPlanModel = openProjectModel.NewPlanModel;

            foreach (KeyValuePair<string, DeviceModel> kvp in openProjectModel.DeviceDictionary)
            {
                AppRepository.Instance.DeviceDictionary.Add(kvp.Key, kvp.Value);
            }

            foreach (KeyValuePair<string, ModelMetadataModel> kvp in openProjectModel.SelectedModels)
            {
                AppRepository.Instance.SelectedModels.Add(kvp.Key, kvp.Value);
            }

            AppRepository.Instance.SelectedProductLine = openProjectModel.NewPlanModel.SelectedProductLine;

            // The grid refresh runs last so it reads the devices and models already copied into
            // AppRepository.
            locationMap.devicesGrid.ChangeSource();
        }

        /// <summary>
        /// Returns the devices whose metadata is not in filteredModels, in dictionary order.
        /// Membership uses List.Contains and therefore the metadata type's equality.
        /// </summary>
        private static List<DeviceModel> ValidatAndGetUnSupportedDevices(Dictionary<string, DeviceModel> deviceDict, List<ModelMetadataModel> filteredModels)
        {
            List<DeviceModel> unSupportedModels = new List<DeviceModel>();
            foreach (DeviceModel device in deviceDict.Values)
            {
                if (!filteredModels.Contains(device.DeviceMetadata))
                {
                    unSupportedModels.Add(device);
                }
            }

            return unSupportedModels;
        }

        /// <summary>
        /// Builds up to two warning lines, each ending in a newline. The first appears when
        /// devices, radios, protocols or operating modes were skipped, and the second when any
        /// accessory list is non-empty. A project with only an unsupported antenna gets just the
        /// accessory line.
        /// </summary>
        private static string GetMessage(OpenProjectModel openProjectModel)
        {
            string message = string.Empty;
            if (openProjectModel.UnSupportedDevicesList.Count > 0 ||
                openProjectModel.UnSupportedDeviceRadio.Count > 0 ||
                openProjectModel.UnSupportedProtocol.Count > 0 ||
                openProjectModel.UnSupportedOperatingMode.Count > 0)
            {
                message = TORTARIX.Resources.AppResource.OpenProjectUnsupportedDeviceDevicePropertiesWarningMessage + "\n";
            }

            if (openProjectModel.UnSupportedAdaptor.Count > 0 ||
                openProjectModel.UnSupportedAntenna.Count > 0 ||
                openProjectModel.UnSupportedCable.Count > 0 ||
                openProjectModel.UnSupportedSurgeSuppressor.Count > 0 ||
                openProjectModel.UnSupportedWallMountingKit.Count > 0 ||
                openProjectModel.UnSupportedExpansionModule.Count > 0)
            {
                message = message + TORTARIX.Resources.AppResource.OpenProjectUnsupportedAccessoryListWarningMessage + "\n";
            }

            return message;
        }

        /// <summary>
        /// Keeps a network id on a non-access-point radio only if some access-point or bridge radio
        /// in the project carries the same id. The first pass collects ids from radios whose
        /// metadata offers an AP or bridge mode; the second clears the id on radios offering any
        /// non-AP mode when that id was not collected. For example, an AP radio with N1 and a
        /// station radio with N2 leave the station's id null.
        /// </summary>
        private static void ResetNetworkIds(OpenProjectModel openProjectModel)
        {
            List<string> networkIds = new List<string>();
            foreach (KeyValuePair<string, DeviceModel> kvp in openProjectModel.DeviceDictionary)
            {
                foreach (RadioMetadataModel r in kvp.Value.DeviceMetadata.Radios.Values)
                {
                    foreach (OperatingModeMetadataModel om in r.OperatingModes)
                    {
                        // The test looks at the modes the radio metadata offers, not at the
                        // radio's current mode, so a radio offering both AP and another mode
                        // contributes its id and then keeps it.
                        if (CommonHelper.IsAccessPoint(om) || CommonHelper.IsBridge(om))
                        {
                            RadioModel radioModel = AppRepository.Instance.RadioDictionary[CommonHelper.GetRadioKey(kvp.Value, r.RadioId)];
                            if (radioModel != null)
                            {
                                if (radioModel.NetworkId != null && !networkIds.Contains(radioModel.NetworkId))
                                {
                                    networkIds.Add(radioModel.NetworkId);
                                }
                            }
                        }
                    }
                }
            }

            foreach (KeyValuePair<string, DeviceModel> kvp in openProjectModel.DeviceDictionary)
            {
                foreach (RadioMetadataModel r in kvp.Value.DeviceMetadata.Radios.Values)
                {
                    foreach (OperatingModeMetadataModel om in r.OperatingModes)
                    {
                        if (!CommonHelper.IsAccessPoint(om))
                        {
                            RadioModel radioModel = AppRepository.Instance.RadioDictionary[CommonHelper.GetRadioKey(kvp.Value, r.RadioId)];
                            if (radioModel != null)
                            {
                                // A null id is never in the list, so the assignment simply leaves
                                // a null id as null.
                                if (!networkIds.Contains(radioModel.NetworkId))
                                {
                                    radioModel.NetworkId = null;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Validates the antenna, surge suppressor, adapter and cable saved for one radio against
        /// the device's accessory-compatibility groups for that radio id. The antenna selects the
        /// group: the first group whose antenna list holds the saved antenna governs the other
        /// three accessories. If no group matches, which also covers a radio saved without an
        /// antenna, the surge suppressor, adapter and cable are neither applied nor reported.
        /// </summary>
        private static void SetSupportedUnsupportedAccessories(XElement radioElement, OpenProjectModel openProjectModel, DeviceModel deviceModel, int radioId)
        {
            List<AccessoryGroupModel> accessoryGroup = null;
            AccessoryGroupModel accessoryGroupModel = null;
            RadioModel radioModel = AppRepository.Instance.RadioDictionary[CommonHelper.GetRadioKey(deviceModel, radioId)];
            bool accessoryGroupMatched = false;

            // Without compatibility data for the device, or without a group list for this radio
            // id, every accessory named on the radio element is reported as unsupported.
            if (deviceModel.DeviceMetadata.AccessoryCompatibilityModel == null || deviceModel.DeviceMetadata.AccessoryCompatibilityModel.Radios == null)
            {
                SetUnsupportedAccessories(radioElement, openProjectModel);
                return;
            }

            if (deviceModel.DeviceMetadata.AccessoryCompatibilityModel.Radios.ContainsKey(radioId))
            {
                accessoryGroup = deviceModel.DeviceMetadata.AccessoryCompatibilityModel.Radios[radioId];
            }

            if (accessoryGroup == null)
            {
                SetUnsupportedAccessories(radioElement, openProjectModel);
                return;
            }

            // Antenna
            if (CommonHelper.ReadAttribute(radioElement, "antenna", true) != null)
            {
                string antennaId = CommonHelper.ReadAttribute(radioElement, "antenna", false);
                if (MetadataRepository.Instance.AntennaModels.ContainsKey(antennaId))
                {
                    foreach (AccessoryGroupModel item in accessoryGroup)
                    {
                        if (item.AntennaList != null)
                        {
                            if (item.AntennaList.Where(item1 => item1.AntennaMetadataModel.Id == antennaId).Count() > 0)
                            {
                                accessoryGroupModel = item;
                                accessoryGroupMatched = true;
                                break;
                            }
                        }
                    }
                }

                if (accessoryGroupMatched)
                {
                    radioModel.Antenna = new AntennaModel(MetadataRepository.Instance.AntennaModels.TryGetValue(antennaId));
                }
                else
                {
                    openProjectModel.ReturnStatus = OpenProjectHelper.HAS_UNSUPPORTED_ITEMS;
                    if (!openProjectModel.UnSupportedAntenna.Contains(antennaId))
                    {
                        openProjectModel.UnSupportedAntenna.Add(antennaId);
                    }
                }
            }

            // Surge Suppressor, Adapter, Cable
            bool surgeSuppressorSupported = false, surgeSuppressorMatched = false;
            bool adapterSupported = false, cableSupported = false;
            string surgeSuppressor = string.Empty,
                adapterId = string.Empty,
                cableId = string.Empty;
            if (accessoryGroupMatched)
            {
                // A group with a non-empty surge suppressor list supports surge suppressors at
                // all; a saved one must also be known to the repository and appear in that list.
                if (accessoryGroupModel.SurgeSuppressorList != null && accessoryGroupModel.SurgeSuppressorList.Count > 0)
                {
                    surgeSuppressorSupported = true;
                }

                if (CommonHelper.ReadAttribute(radioElement, "surgeSuppressor", true) != null)
                {
                    surgeSuppressor = CommonHelper.ReadAttribute(radioElement, "surgeSuppressor", false);
                    if (surgeSuppressorSupported && MetadataRepository.Instance.SurgeSuppressorModels.ContainsKey(surgeSuppressor))
                    {
                        List<SurgeSuppressorMetadataModel> matchedModel = accessoryGroupModel.SurgeSuppressorList;
                        if (matchedModel.Where(item => item.Id == surgeSuppressor).Count() > 0)
                        {
                            surgeSuppressorMatched = true;
                        }
                    }
                }

                if (surgeSuppressor != string.Empty)
                {
                    if (surgeSuppressorMatched)
                    {
                        radioModel.SurgeSuppressor = new SurgeSuppressorModel(MetadataRepository.Instance.SurgeSuppressorModels.TryGetValue(surgeSuppressor));
                    }
                    else
                    {
                        openProjectModel.ReturnStatus = OpenProjectHelper.HAS_UNSUPPORTED_ITEMS;
                        if (!openProjectModel.UnSupportedSurgeSuppressor.Contains(surgeSuppressor))
                        {
                            openProjectModel.UnSupportedSurgeSuppressor.Add(surgeSuppressor);
                        }
                    }
                }

                // Adapter and cable are handled only when the saved surge suppressor matched or
                // none was saved; a rejected surge suppressor leaves them unvalidated and
                // unreported.
                if (surgeSuppressorMatched || surgeSuppressor == string.Empty)
                {
                    if (surgeSuppressorSupported || surgeSuppressor == string.Empty)
                    {
                        // A matched surge suppressor selects the with-surge-protection lists. If
                        // those are null, or no surge suppressor was saved, the
                        // without-surge-protection lists are used. In the with-surge branch, the
                        // cable is read only when an adapter attribute is present.
                        if (surgeSuppressorMatched && accessoryGroupModel.WithSurgeProtectionFlow != null)
                        {
                            if (CommonHelper.ReadAttribute(radioElement, "adapter", true) != null)
                            {
                                adapterId = CommonHelper.ReadAttribute(radioElement, "adapter", false);
                                if (accessoryGroupModel.WithSurgeProtectionFlow.AdapterList != null)
                                {
                                    if (MetadataRepository.Instance.AdapterModels.ContainsKey(adapterId))
                                    {
                                        List<AdapterCompactibilityModel> matchedModel = accessoryGroupModel.WithSurgeProtectionFlow.AdapterList;
                                        if (matchedModel.Where(item => item.AdapterMetadataModel.Id == adapterId).Count() > 0)
                                        {
                                            adapterSupported = true;
                                        }
                                    }
                                }

                                if (CommonHelper.ReadAttribute(radioElement, "cable", true) != null)
                                {
                                    cableId = CommonHelper.ReadAttribute(radioElement, "cable", false);
                                    if (accessoryGroupModel.WithSurgeProtectionFlow.CableList != null)
                                    {
                                        if (MetadataRepository.Instance.CableModels.ContainsKey(cableId))
                                        {
                                            List<CableMetadataModel> matchedModel = accessoryGroupModel.WithSurgeProtectionFlow.CableList;
                                            if (matchedModel.Where(item => item.Id == cableId).Count() > 0)
                                            {
                                                cableSupported = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (accessoryGroupModel.WithoutSurgeProtectionFlow != null)
                        {
                            if (CommonHelper.ReadAttribute(radioElement, "adapter", true) != null)
                            {
                                adapterId = CommonHelper.ReadAttribute(radioElement, "adapter", false);
                                if (accessoryGroupModel.WithoutSurgeProtectionFlow.AdapterList != null)
                                {
                                    if (MetadataRepository.Instance.AdapterModels.ContainsKey(adapterId))
                                    {
                                        List<AdapterCompactibilityModel> matchedModel = accessoryGroupModel.WithoutSurgeProtectionFlow.AdapterList;
                                        if (matchedModel.Where(item => item.AdapterMetadataModel.Id == adapterId).Count() > 0)
                                        {
                                            adapterSupported = true;
                                        }
                                    }
                                }
                            }

                            if (CommonHelper.ReadAttribute(radioElement, "cable", true) != null)
                            {
                                cableId = CommonHelper.ReadAttribute(radioElement, "cable", false);
                                if (accessoryGroupModel.WithoutSurgeProtectionFlow.CableList != null)
                                {
                                    if (MetadataRepository.Instance.CableModels.ContainsKey(cableId))
                                    {
                                        List<CableMetadataModel> matchedModel = accessoryGroupModel.WithoutSurgeProtectionFlow.CableList;
                                        if (matchedModel.Where(item => item.Id == cableId).Count() > 0)
                                        {
                                            cableSupported = true;
                                        }
                                    }
                                }
                            }
                        }

                        // An adapter or cable id that was read is either applied as a new model
                        // from repository metadata or recorded once as unsupported. An id left
                        // empty, because it was never read, is ignored.
                        if (adapterId != string.Empty)
                        {
                            if (adapterSupported)
                            {
                                radioModel.Adapter = new AdapterModel(MetadataRepository.Instance.AdapterModels.TryGetValue(adapterId));
                            }
                            else
                            {
                                openProjectModel.ReturnStatus = OpenProjectHelper.HAS_UNSUPPORTED_ITEMS;
                                if (!openProjectModel.UnSupportedAdaptor.Contains(adapterId))
                                {
                                    openProjectModel.UnSupportedAdaptor.Add(adapterId);
                                }
                            }
                        }

                        if (cableId != string.Empty)
                        {
                            if (cableSupported)
                            {
                                radioModel.Cable = new CableModel(MetadataRepository.Instance.CableModels.TryGetValue(cableId));
                            }
                            else
                            {
                                openProjectModel.ReturnStatus = OpenProjectHelper.HAS_UNSUPPORTED_ITEMS;
                                if (!openProjectModel.UnSupportedCable.Contains(cableId))
                                {
                                    openProjectModel.UnSupportedCable.Add(cableId);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Used when the radio has no compatibility group. Each of the four accessory attributes
        /// present on the element is added once to its unsupported list, and the status is marked.
        /// Wall mounting kits and expansion modules are handled at device level and are not touched
        /// here.
        /// </summary>
        private static void SetUnsupportedAccessories(XElement radioElement, OpenProjectModel openProjectModel)
        {
            if (CommonHelper.ReadAttribute(radioElement, "antenna", true) != null)
            {
                string antennaId = CommonHelper.ReadAttribute(radioElement, "antenna", false);
                openProjectModel.ReturnStatus = OpenProjectHelper.HAS_UNSUPPORTED_ITEMS;
                if (!openProjectModel.UnSupportedAntenna.Contains(antennaId))
                {
                    openProjectModel.UnSupportedAntenna.Add(antennaId);
                }
            }

            if (CommonHelper.ReadAttribute(radioElement, "surgeSuppressor", true) != null)
            {
                string surgeSuppressorId = CommonHelper.ReadAttribute(radioElement, "surgeSuppressor", false);
                openProjectModel.ReturnStatus = OpenProjectHelper.HAS_UNSUPPORTED_ITEMS;
                if (!openProjectModel.UnSupportedSurgeSuppressor.Contains(surgeSuppressorId))
                {
                    openProjectModel.UnSupportedSurgeSuppressor.Add(surgeSuppressorId);
                }
            }

            if (CommonHelper.ReadAttribute(radioElement, "adapter", true) != null)
            {
                string adapterId = CommonHelper.ReadAttribute(radioElement, "adapter", false);
                openProjectModel.ReturnStatus = OpenProjectHelper.HAS_UNSUPPORTED_ITEMS;
                if (!openProjectModel.UnSupportedAdaptor.Contains(adapterId))
                {
                    openProjectModel.UnSupportedAdaptor.Add(adapterId);
                }
            }

            if (CommonHelper.ReadAttribute(radioElement, "cable", true) != null)
            {
                string cableId = CommonHelper.ReadAttribute(radioElement, "cable", false);
                openProjectModel.ReturnStatus = OpenProjectHelper.HAS_UNSUPPORTED_ITEMS;
                if (!openProjectModel.UnSupportedCable.Contains(cableId))
                {
                    openProjectModel.UnSupportedCable.Add(cableId);
                }
            }
        }
    }
}
