/*
 * Serializes the current floor plan, its new-plan settings, devices and radios into an XML string,
 * encrypts it with AES, and writes a binary project file. SaveFloorPlan drives the flow. It calls
 * GetFloorPlanXml, which reads shared state from the AppRepository singleton and only the opacity
 * from the map view. It then builds a header from product metadata and the two payload sizes,
 * appends the encrypted XML and the optional image bytes, and puts a checksum over all of that in
 * front. Failures come back as a byte status code instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Ink;
using System.Xml.Linq;
using System.Linq;

using TORTARIX.Models;
using TORTARIX.Repository;
using TORTARIX.Resources;

namespace TORTARIX.Helpers
{
    public class SaveProjectHelper
    {
        /// <summary>
        /// Status codes returned by SaveFloorPlan, so callers compare a byte instead of catching
        /// exceptions.
        /// </summary>
        public const byte SUCCESS = 0;
        public const byte ACCESS_DENIED_ERROR = 1;
        public const byte UNKNON_ERROR = 2;

        /// <summary>
        /// Writes the project file at fileName and returns SUCCESS, ACCESS_DENIED_ERROR when the OS
        /// refuses access, or UNKNON_ERROR for any other exception. That includes one thrown while
        /// building the XML, while encrypting, or for a missing radio entry.
        /// </summary>
        public static byte SaveFloorPlan(string fileName, Views.Map.LocationMap locationMapView)
        {
            try
            {
                UInt16 fileHeaderLength = (ushort)ConsoleConstants.PROJECT_FILE_HEADER_LENGHT;

                List<byte> bytesToCalculateXOR = new List<byte>();

                // The XML section is stored only in encrypted form, so reading the file back needs
                // this same key and IV.
                byte[] aesKey = CommonHelper.GetByteCollectionOfKeyValues();
                byte[] aesIV = CommonHelper.GetByteCollectionOfIVValues();
                string floorplanXml = GetFloorPlanXml(locationMapView);
                byte[] encryptedFloorplanXml = CryptoHelper.EncryptStringToBytesByAES(floorplanXml, aesKey, aesIV);
                byte[] floorplanImageBytes = new byte[0];
                // Stored in the header so the payload can be split: the encrypted XML is the first
                // informationDataSize bytes after the header, and the image is the next
                // floorplanDataSize bytes.
                uint informationDataSize = (uint)encryptedFloorplanXml.Length;
                uint floorplanDataSize = 0;
                // When the image flag is off, the size stays 0 and no image bytes follow, even if
                // the model still holds image data.
                if (AppRepository.Instance.CurrentFloorPlanModel.UseFloorPlanImage)
                {
                    floorplanDataSize = (uint)AppRepository.Instance.CurrentFloorPlanModel.FloorPlanImageBytes.Length;
                    floorplanImageBytes = AppRepository.Instance.CurrentFloorPlanModel.FloorPlanImageBytes;
                }

                // Header fields are written back to back with no separators, so their order and
                // the byte width of each property's type define the format. BitConverter uses the
                // machine's byte order, which is little-endian on usual Windows hardware.
                bytesToCalculateXOR.AddRange(BitConverter.GetBytes(fileHeaderLength));
                bytesToCalculateXOR.AddRange(BitConverter.GetBytes(MetadataRepository.Instance.ProductInfo.ProductCode));
                bytesToCalculateXOR.AddRange(BitConverter.GetBytes(MetadataRepository.Instance.ProductInfo.MajorVersion));
                bytesToCalculateXOR.AddRange(BitConverter.GetBytes(MetadataRepository.Instance.ProductInfo.MinorVersion));
                // BuildType is reduced to a single byte, and Convert.ToByte throws for values
                // outside 0-255, which ends in the UNKNON_ERROR branch.
                bytesToCalculateXOR.Add(Convert.ToByte(MetadataRepository.Instance.ProductInfo.BuildType));
                bytesToCalculateXOR.AddRange(BitConverter.GetBytes(MetadataRepository.Instance.ProductInfo.BuildTypeCount));
                bytesToCalculateXOR.AddRange(BitConverter.GetBytes(MetadataRepository.Instance.ProductInfo.BuildRevisionNumber));
                bytesToCalculateXOR.AddRange(BitConverter.GetBytes(informationDataSize));
                bytesToCalculateXOR.AddRange(BitConverter.GetBytes(floorplanDataSize));

                // The body is laid out as header, then encrypted XML, then image bytes, and the
                // checksum below is computed over all three.
                List<byte> bytesListToWrite = new List<byte>();
                bytesListToWrite.AddRange(bytesToCalculateXOR);
                bytesListToWrite.AddRange(encryptedFloorplanXml);
                bytesListToWrite.AddRange(floorplanImageBytes);

                // The checksum is written in front of the body but is not itself among the bytes
                // it is computed over.
                byte[] fileChecksum = CommonHelper.GetChecksum(bytesListToWrite.ToArray());

                // the file is opened (and an existing one emptied) only once its content is built, and closed on any error
                using (FileStream file = File.Open(fileName, FileMode.Create))
                {
                    file.Seek(0, SeekOrigin.Begin);

                    // write file checksum..
                    file.Write(fileChecksum, 0, fileChecksum.Length);

                    // write bytes to calcuate XOR..
                    file.Write(bytesListToWrite.ToArray(), 0, bytesListToWrite.Count);
                }

                return SUCCESS;
            }
            catch (UnauthorizedAccessException)
            {
                return ACCESS_DENIED_ERROR;
            }
            catch (Exception)
            {
                return UNKNON_ERROR;
            }
        }

        /// <summary>
        /// Builds the project's XML text from the current floor plan, new-plan and device/radio
        /// state in AppRepository, taking only the opacity from the view.
        /// </summary>
        private static string GetFloorPlanXml(Views.Map.LocationMap locationMapView)
        {
            XDocument floorPlanDoc = new XDocument();

            // TOP OF DOCUMENT
            XElement floorPlanElement = new XElement("FloorPlan");
            floorPlanDoc.Add(floorPlanElement);
            floorPlanElement.Add(new XAttribute("unit", AppRepository.Instance.CurrentFloorPlanModel.Unit));
            floorPlanElement.Add(new XAttribute("dimX", AppRepository.Instance.CurrentFloorPlanModel.DimensionX));
            floorPlanElement.Add(new XAttribute("dimY", AppRepository.Instance.CurrentFloorPlanModel.DimensionY));
            floorPlanElement.Add(new XAttribute("opacity", locationMapView.FloorPlanOpacity));
            // XAttribute converts values with XML rules, so bool settings such as useGps appear as
            // true or false.
            floorPlanElement.Add(new XAttribute("useGps", AppRepository.Instance.CurrentFloorPlanModel.UseGpsCoordinate));
            floorPlanElement.Add(new XAttribute("fontColor", AppRepository.Instance.CurrentFloorPlanModel.FontColor));
            floorPlanElement.Add(new XAttribute("backgroundColor", AppRepository.Instance.CurrentFloorPlanModel.BackgroundColor));

            // Latitude and longitude are written only when GPS use is on; otherwise the element
            // has neither attribute.
            if (AppRepository.Instance.CurrentFloorPlanModel.UseGpsCoordinate)
            {
                floorPlanElement.Add(new XAttribute("latitude", AppRepository.Instance.CurrentFloorPlanModel.GpsCenterMapCoordinate.Item1));
                floorPlanElement.Add(new XAttribute("longitude", AppRepository.Instance.CurrentFloorPlanModel.GpsCenterMapCoordinate.Item2));
            }

            // NEW PLAN MODEL
            XElement newPlanElement = new XElement("NewPlan");
            floorPlanElement.Add(newPlanElement);
            newPlanElement.Add(new XAttribute("region", AppRepository.Instance.NewPlanModel.RegionCode));
            newPlanElement.Add(new XAttribute("minDeviceCount", AppRepository.Instance.NewPlanModel.MinDeviceCount));
            newPlanElement.Add(new XAttribute("maxDeviceCount", AppRepository.Instance.NewPlanModel.MaxDeviceCount));
            newPlanElement.Add(new XAttribute("productLine", AppRepository.Instance.NewPlanModel.SelectedProductLine.Id));

            // XAttribute throws on a null value, so optional settings are checked first and left
            // out when absent.
            if (AppRepository.Instance.NewPlanModel.FlowBasedOnRegion != null)
            {
                newPlanElement.Add(new XAttribute("flowBasedOnRegion", AppRepository.Instance.NewPlanModel.FlowBasedOnRegion));
            }

            if (AppRepository.Instance.NewPlanModel.SelectedMasterInterface != null)
            {
                newPlanElement.Add(new XAttribute("masterInterface", AppRepository.Instance.NewPlanModel.SelectedMasterInterface));
            }

            if (AppRepository.Instance.NewPlanModel.SelectedFrequencies.Count > 0)
            {
                XElement frequenciesElements = new XElement("Frequencies");
                newPlanElement.Add(frequenciesElements);

                // Only the keys are written and the bool of each pair is not saved, so every
                // listed key appears whatever its value.
                foreach (KeyValuePair<string, bool> frequency in AppRepository.Instance.NewPlanModel.SelectedFrequencies)
                {
                    XElement frequenciesElement = new XElement("Frequency");
                    frequenciesElement.Add(new XAttribute("value", frequency.Key));
                    frequenciesElements.Add(frequenciesElement);
                }
            }

            // SLAVE INTERFACES
            if (AppRepository.Instance.NewPlanModel.SelectedSlaveInterfaces.Count > 0)
            {
                XElement slaveInterfacesElements = new XElement("SlaveInterfaces");
                newPlanElement.Add(slaveInterfacesElements);

                // As with frequencies, only each key is written, and the wrapper element is left
                // out entirely when the collection is empty.
                foreach (KeyValuePair<string, bool> slaveInterface in AppRepository.Instance.NewPlanModel.SelectedSlaveInterfaces)
                {
                    XElement slaveInterfacesElement = new XElement("SlaveInterface");
                    slaveInterfacesElement.Add(new XAttribute("value", slaveInterface.Key));
                    slaveInterfacesElements.Add(slaveInterfacesElement);
                }
            }

            // LIST OF DEVICES
            XElement devicesElements = new XElement("Devices");
            floorPlanElement.Add(devicesElements);

            // Devices are written in SequenceNumber order rather than dictionary order. The
            // Devices element is present even when there are none.
            foreach (DeviceModel device in AppRepository.Instance.DeviceDictionary.Values.OrderBy(d => d.SequenceNumber))
            {
                XElement deviceElement = new XElement("Device");
                devicesElements.Add(deviceElement);
                deviceElement.Add(new XAttribute("id", device.DeviceId));
                deviceElement.Add(new XAttribute("name", device.DeviceName));
                deviceElement.Add(new XAttribute("modelId", device.DeviceMetadata.ModelId));
                deviceElement.Add(new XAttribute("corX", device.DeviceCoordinate.X));
                deviceElement.Add(new XAttribute("corY", device.DeviceCoordinate.Y));

                if (device.WallMountingKit != null)
                {
                    deviceElement.Add(new XAttribute("wallMountingKit", device.WallMountingKit.MetadataModel.Id));
                }

                if (device.ExpansionModules != null)
                {
                    // Null entries and modules with zero quantity are skipped, and
                    // ExpansionModules is added only when at least one remains. For example,
                    // quantities 0 and 2 give one ExpansionModule with quantity 2.
                    if (device.ExpansionModules.Where(module => module != null && module.Quantity > 0).Count() > 0)
                    {
                        XElement deviceExpansionModulesElement = new XElement("ExpansionModules");
                        foreach (ExpansionModuleModel expansionModule in device.ExpansionModules.Where(module => module != null && module.Quantity > 0))
                        {
                            XElement deviceExpansionModuleElement = new XElement("ExpansionModule");
                            deviceExpansionModuleElement.Add(new XAttribute("id", expansionModule.MetadataModel.Id));
                            deviceExpansionModuleElement.Add(new XAttribute("quantity", expansionModule.Quantity));
                            deviceExpansionModulesElement.Add(deviceExpansionModuleElement);
                        }
                        deviceElement.Add(deviceExpansionModulesElement);
                    }
                }

                XElement radiosElements = new XElement("Radios");
                deviceElement.Add(radiosElements);

                // Radios follow the interface ids in the device metadata. Each id must have a
                // RadioDictionary entry under the key from GetRadioKey; otherwise the indexer
                // throws and the whole save ends as UNKNON_ERROR.
                foreach (int interfaceId in device.DeviceMetadata.Radios.Keys)
                {
                    RadioModel radio = AppRepository.Instance.RadioDictionary[CommonHelper.GetRadioKey(device, interfaceId)];

                    XElement radioElement = new XElement("Radio");
                    radiosElements.Add(radioElement);


                    radioElement.Add(new XAttribute("id", interfaceId));
                    radioElement.Add(new XAttribute("transmissionPower", radio.TransmissionPower));
                    radioElement.Add(new XAttribute("protocol", radio.CurrentProtocol.ProtocolName));
                    radioElement.Add(new XAttribute("operatingFrequency", radio.OperatingFrequency));
                    radioElement.Add(new XAttribute("receiverSensitivity", radio.ReceiverSensitivity.ReceiverSensitivity));
                    radioElement.Add(new XAttribute("operatingMode", radio.CurrentOperatingMode.Mode));

                    if (radio.NetworkId != null)
                    {
                        radioElement.Add(new XAttribute("networkId", radio.NetworkId));
                    }

                    // Accessory attributes store only the metadata id of each attached part.
                    if (radio.Antenna != null)
                    {
                        radioElement.Add(new XAttribute("antenna", radio.Antenna.MetadataModel.Id));
                    }

                    if (radio.Adapter != null)
                    {
                        radioElement.Add(new XAttribute("adapter", radio.Adapter.MetadataModel.Id));
                    }

                    if (radio.Cable != null)
                    {
                        radioElement.Add(new XAttribute("cable", radio.Cable.MetadataModel.Id));
                    }

                    if (radio.SurgeSuppressor != null)
                    {
                        radioElement.Add(new XAttribute("surgeSuppressor", radio.SurgeSuppressor.MetadataModel.Id));
                    }
                }
            }


            // Added last, but it is still an attribute of the root element; it is skipped for a
            // null or empty path.
            if (!string.IsNullOrEmpty(AppRepository.Instance.CurrentFloorPlanModel.FloorPlanImagePath))
            {
                floorPlanElement.Add(new XAttribute("FloorPlanImagePath", AppRepository.Instance.CurrentFloorPlanModel.FloorPlanImagePath));
            }

            // DisableFormatting yields a single line with no indentation, and XDocument.ToString
            // leaves out any XML declaration.
            return floorPlanDoc.ToString(SaveOptions.DisableFormatting);
        }
    }
}
