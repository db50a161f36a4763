using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Media;
using System.Xml.Linq;
using System.Drawing.Imaging;
using System.Windows;
using System.Windows.Controls;
using TORTARIX.Repository;
using TORTARIX.Views.Map;
using System.Windows.Controls.Primitives;
using TORTARIX.LogManager;
using TORTARIX.Resources;
using TORTARIX.Models;
using TORTARIX.Views.Device;
using TORTARIX.Command;
using TORTARIX.Views;

namespace TORTARIX.Helpers
{
    public enum LinkQuality
    {
        Good = 1,
        Medium = 2,
        Poor = 3,
        NoLink = 4,
        NoAccessories = 5
    }

    public enum ReportType
    {
        Network = 1, BOM = 2
    }

    /// <summary>
    /// Helpers shared by the whole program.
    /// </summary>
    public static class CommonHelper
    {
        #region Fields

        private static readonly byte[] _keyValues =
        {
            0x54, 0x4F, 0x52, 0x54, 0x41, 0x52, 0x49, 0x58, 0x2D, 0x57, 0x4E, 0x50, 0x2D, 0x4B, 0x45, 0x59,
            0x3A, 0x91, 0x2C, 0x7E, 0x05, 0xB3, 0x68, 0xD4, 0x1F, 0xA7, 0x39, 0xC2, 0x8B, 0x60, 0xE5, 0x17
        };

        private static readonly byte[] _ivValues =
        {
            0x49, 0x56, 0x2D, 0x54, 0x4F, 0x52, 0x54, 0x41, 0x52, 0x49, 0x58, 0x3A, 0x6D, 0x0B, 0xC9, 0x44
        };

        private static readonly string[] _imageFileExtensions = { ".png", ".jpg", ".jpeg", ".bmp", ".gif" };

        #endregion

        #region General

        /// <summary>
        /// Shows a message to the user over the main window and returns the button chosen.
        /// </summary>
        public static MessageBoxResult ShowMessage(string message, MessageBoxButton button = MessageBoxButton.OK)
        {
            Window owner = Application.Current != null ? Application.Current.MainWindow : null;
            if (owner != null && owner.IsLoaded)
            {
                return MessageBox.Show(owner, message, AppResource.ApplicationTitle, button);
            }

            return MessageBox.Show(message, AppResource.ApplicationTitle, button);
        }

        /// <summary>
        /// Shows a message box and returns the button chosen.
        /// </summary>
        public static MessageBoxResult ShowMessageBox(string message, MessageBoxButton button = MessageBoxButton.OK)
        {
            return ShowMessage(message, button);
        }

        /// <summary>
        /// Runs the action on the UI thread and waits for it.
        /// </summary>
        public static void ExecuteOnUIThread(Action action)
        {
            if (Application.Current == null || Application.Current.Dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                Application.Current.Dispatcher.Invoke(action);
            }
        }

        /// <summary>
        /// Gets a brush of the colour written as #AARRGGBB.
        /// </summary>
        public static SolidColorBrush GetColorFromHex(string hexColor)
        {
            return new SolidColorBrush((Color)ColorConverter.ConvertFromString(hexColor));
        }

        /// <summary>
        /// Tells whether a floor plan image may have the extension.
        /// </summary>
        public static bool IsImageFileExtensionValid(string extension)
        {
            return extension != null && _imageFileExtensions.Contains(extension.ToLowerInvariant());
        }

        #endregion

        #region Catalogue and files

        /// <summary>
        /// Reads a required attribute: a missing one fails the read.
        /// </summary>
        public static string ReadAttribute(XElement element, string attributeName)
        {
            return ReadAttribute(element, attributeName, false);
        }

        /// <summary>
        /// Reads an attribute; a missing required one fails the read, a missing optional one reads as null.
        /// </summary>
        public static string ReadAttribute(XElement element, string attributeName, bool isOptional)
        {
            XAttribute attribute = element.Attribute(attributeName);
            if (attribute == null)
            {
                if (isOptional)
                {
                    return null;
                }

                throw new InvalidFileException("Missing attribute " + attributeName + " in element " + element.Name);
            }

            return attribute.Value;
        }

        /// <summary>
        /// Tells whether the element has the attribute.
        /// </summary>
        public static bool CheckAttributeExist(XElement element, string attributeName)
        {
            return element.Attribute(attributeName) != null;
        }

        /// <summary>
        /// Tells whether the key names an operating frequency the program knows.
        /// </summary>
        public static bool IsFreqValid(string frequency)
        {
            return frequency == ConsoleConstants.OPERATING_FREQUENCY_900_MHZ
                || frequency == ConsoleConstants.OPERATING_FREQUENCY_2_4_GHZ
                || frequency == ConsoleConstants.OPERATING_FREQUENCY_5_GHZ;
        }

        /// <summary>
        /// Gets the text shown for a data rate given in kbps.
        /// </summary>
        public static string GetDataRate(double dataRate)
        {
            if (dataRate >= 1000)
            {
                return (dataRate / 1000) + " " + AppResource.DataRateMbps;
            }

            return dataRate + " " + AppResource.DataRateKbps;
        }

        /// <summary>
        /// Gets the text shown for a protocol.
        /// </summary>
        public static string GetProtocolDisplayText(string protocolName)
        {
            switch (protocolName)
            {
                case ConsoleConstants.PROTOCOL_WIHART: return AppResource.ProtocolDisplayName_WIHART;
                case ConsoleConstants.PROTOCOL_802_11_A: return AppResource.ProtocolDisplayName_802_11_A;
                case ConsoleConstants.PROTOCOL_802_11_B: return AppResource.ProtocolDisplayName_802_11_B;
                case ConsoleConstants.PROTOCOL_802_11_G: return AppResource.ProtocolDisplayName_802_11_G;
                case ConsoleConstants.PROTOCOL_802_11_N: return AppResource.ProtocolDisplayName_802_11_N;
                case ConsoleConstants.PROTOCOL_TWE_900: return AppResource.ProtocolDisplayName_TWE_900;
                case ConsoleConstants.PROTOCOL_TWE_2400: return AppResource.ProtocolDisplayName_TWE_2400;
                case ConsoleConstants.PROTOCOL_BLUETOOTH: return AppResource.ProtocolDisplayName_BLUETOOTH;
                case ConsoleConstants.PROTOCOL_BLUETOOTH_IO: return AppResource.ProtocolDisplayName_BLUETOOTH_IO;
                case ConsoleConstants.PROTOCOL_BLUETOOTH_IO_POINT_TO_POINT: return AppResource.ProtocolDisplayName_BLUETOOTH_IO_POINT_TO_POINT;
                case ConsoleConstants.PROTOCOL_BLUETOOTH_2_1_DER: return AppResource.ProtocolDisplayName_BLUETOOTH_2_1_DER;
                case ConsoleConstants.PROTOCOL_TWU_900: return AppResource.ProtocolDisplayName_TWU_900;
                case ConsoleConstants.PROTOCOL_TWB_900: return AppResource.ProtocolDisplayName_TWB_900;
                case ConsoleConstants.PROTOCOL_TWBPM_900: return AppResource.ProtocolDisplayName_TWBPM_900;
                case ConsoleConstants.PROTOCOL_TWS_900: return AppResource.ProtocolDisplayName_TWS_900;
                default: return protocolName;
            }
        }

        /// <summary>
        /// Gets the text shown for an operating frequency key.
        /// </summary>
        public static string GetOperatingFrequencyText(string frequency)
        {
            switch (frequency)
            {
                case ConsoleConstants.OPERATING_FREQUENCY_900_MHZ: return AppResource.OperatingFrequency900MHZ;
                case ConsoleConstants.OPERATING_FREQUENCY_2_4_GHZ: return AppResource.OperatingFrequency2_4GHZ;
                case ConsoleConstants.OPERATING_FREQUENCY_5_GHZ: return AppResource.OperatingFrequency5GHZ;
                default: return frequency;
            }
        }

        /// <summary>
        /// Gets the 20-byte checksum of the bytes.
        /// </summary>
        public static byte[] GetChecksum(byte[] bytes)
        {
            using (SHA1 sha1 = SHA1.Create())
            {
                return sha1.ComputeHash(bytes);
            }
        }

        /// <summary>
        /// Gets the AES key of the bundle and project files.
        /// </summary>
        public static byte[] GetByteCollectionOfKeyValues()
        {
            return (byte[])_keyValues.Clone();
        }

        /// <summary>
        /// Gets the AES initialization vector of the bundle and project files.
        /// </summary>
        public static byte[] GetByteCollectionOfIVValues()
        {
            return (byte[])_ivValues.Clone();
        }

        #endregion

        #region Map

        /// <summary>
        /// Converts a length in the unit code to meters.
        /// </summary>
        public static double ConvertToMeter(double value, int unit)
        {
            return value * GetMetersPerUnit(unit);
        }

        /// <summary>
        /// Converts a length in meters to the unit code.
        /// </summary>
        public static double ConvertFromMeter(double value, int unit)
        {
            return value / GetMetersPerUnit(unit);
        }

        private static double GetMetersPerUnit(int unit)
        {
            switch (unit)
            {
                case ConsoleConstants.UNIT_FEET: return 0.3048;
                case ConsoleConstants.UNIT_YARD: return 0.9144;
                case ConsoleConstants.UNIT_KILOMETER: return 1000;
                case ConsoleConstants.UNIT_MILE: return 1609.344;
                default: return 1;
            }
        }

        /// <summary>
        /// Gets the size of a latitude and its direction (north or south).
        /// </summary>
        public static double GetLatitudeDirectionString(double latitude, out string direction)
        {
            direction = latitude < 0 ? AppResource.GpsCoordinateDirectionSouth : AppResource.GpsCoordinateDirectionNorth;
            return Math.Abs(latitude);
        }

        /// <summary>
        /// Gets the size of a longitude and its direction (east or west).
        /// </summary>
        public static double GetLongitudeDirectionString(double longitude, out string direction)
        {
            direction = longitude < 0 ? AppResource.GpsCoordinateDirectionWest : AppResource.GpsCoordinateDirectionEast;
            return Math.Abs(longitude);
        }

        #endregion

        #region Devices and radios

        /// <summary>
        /// Gets the key of a device's radio in the repository's radio dictionary.
        /// </summary>
        public static string GetRadioKey(DeviceModel device, int radioId)
        {
            return device.DeviceKey + "_" + radioId;
        }

        /// <summary>
        /// Gets the key of the link from one radio to another in the repository's link dictionary.
        /// </summary>
        public static string GetLinkKey(RadioModel radio1, RadioModel radio2)
        {
            return radio1.RadioKey + "-" + radio2.RadioKey;
        }

        /// <summary>
        /// Tells whether the operating mode makes a radio the access point of its network (the radio that names the network).
        /// </summary>
        public static bool IsAccessPoint(OperatingModeMetadataModel operatingMode)
        {
            return operatingMode.Mode == ConsoleConstants.OPERATINGMODE_ACCESS_POINT_I
                || operatingMode.Mode == ConsoleConstants.OPERATINGMODE_ACCESS_POINT_A
                || operatingMode.Mode == ConsoleConstants.OPERATINGMODE_ACCESS_POINT_PTP;
        }

        /// <summary>
        /// Tells whether the operating mode makes a radio a bridge (bridges of a network link to each other, with no access point).
        /// </summary>
        public static bool IsBridge(OperatingModeMetadataModel operatingMode)
        {
            return operatingMode.Mode == ConsoleConstants.OPERATINGMODE_BRIDGE_A;
        }

        /// <summary>
        /// Gets the radios of the operating mode's device that are access points once the device is placed in that mode
        /// (the mode's radio takes the mode, the other radios their default modes).
        /// </summary>
        public static List<RadioMetadataModel> GetAccessPointModels(OperatingModeMetadataModel operatingMode)
        {
            return GetRadiosPlacedAs(operatingMode, IsAccessPoint);
        }

        /// <summary>
        /// Gets the radios of the operating mode's device that are bridges once the device is placed in that mode
        /// (the mode's radio takes the mode, the other radios their default modes).
        /// </summary>
        public static List<RadioMetadataModel> GetBridgeModels(OperatingModeMetadataModel operatingMode)
        {
            return GetRadiosPlacedAs(operatingMode, IsBridge);
        }

        private static List<RadioMetadataModel> GetRadiosPlacedAs(OperatingModeMetadataModel operatingMode, Func<OperatingModeMetadataModel, bool> isRole)
        {
            return operatingMode.Radio.DeviceModel.Radios.Values.Where(r => isRole(r == operatingMode.Radio ? operatingMode : r.DefaultOperatingMode)).ToList();
        }

        /// <summary>
        /// Gets the placed bridges, in a network, that a bridge speaking the protocol can join.
        /// </summary>
        public static List<RadioModel> GetPossibleBridges(OperatingModeMetadataModel operatingMode, WirelessProtocol protocol)
        {
            List<string> possibleProtocols = GetPossibleProtocols(protocol.ProtocolName);
            return AppRepository.Instance.RadioDictionary.Values.Where(r => IsBridge(r.CurrentOperatingMode)
                && !String.IsNullOrEmpty(r.NetworkId) && possibleProtocols.Contains(r.CurrentProtocol.ProtocolName)).ToList();
        }

        /// <summary>
        /// Gets the protocols that can share a network with the protocol: itself, and 802.11b with 802.11g, 802.11a with 802.11n.
        /// </summary>
        public static List<string> GetPossibleProtocols(string protocolName)
        {
            switch (protocolName)
            {
                case ConsoleConstants.PROTOCOL_802_11_B:
                case ConsoleConstants.PROTOCOL_802_11_G:
                    return new List<string> { ConsoleConstants.PROTOCOL_802_11_B, ConsoleConstants.PROTOCOL_802_11_G };
                case ConsoleConstants.PROTOCOL_802_11_A:
                case ConsoleConstants.PROTOCOL_802_11_N:
                    return new List<string> { ConsoleConstants.PROTOCOL_802_11_A, ConsoleConstants.PROTOCOL_802_11_N };
                default:
                    return new List<string> { protocolName };
            }
        }

        /// <summary>
        /// Gets the access points whose networks the radio can join in its current mode, protocol and frequency.
        /// </summary>
        public static List<RadioModel> GetPossibleAccessPoints(RadioModel radio)
        {
            return GetPossibleAccessPoints(radio, radio.CurrentOperatingMode, radio.CurrentProtocol, radio.OperatingFrequency);
        }

        /// <summary>
        /// Gets the access points, other than the radio, whose networks the radio can join in the given mode, protocol and frequency:
        /// a repeater or end point joins the access point of its topology (INFRA, ADHOC, PTP; a point-to-point network holds one
        /// repeater and one end point); access points and bridges join none.
        /// </summary>
        public static List<RadioModel> GetPossibleAccessPoints(RadioModel radio, OperatingModeMetadataModel operatingMode, WirelessProtocol protocol, string frequency)
        {
            if (IsAccessPoint(operatingMode) || IsBridge(operatingMode))
            {
                return new List<RadioModel>();
            }

            string accessPointMode = "AP" + operatingMode.Mode.Substring(2);
            List<string> possibleProtocols = GetPossibleProtocols(protocol.ProtocolName);
            return AppRepository.Instance.RadioDictionary.Values.Where(r => r != radio && r.CurrentOperatingMode.Mode == accessPointMode
                && !String.IsNullOrEmpty(r.NetworkId) && possibleProtocols.Contains(r.CurrentProtocol.ProtocolName)
                && r.OperatingFrequency == frequency
                && (accessPointMode != ConsoleConstants.OPERATINGMODE_ACCESS_POINT_PTP || !AppRepository.Instance.RadioDictionary.Values.Any(other =>
                    other != radio && other.NetworkId == r.NetworkId && other.CurrentOperatingMode.Mode == operatingMode.Mode))).ToList();
        }

        /// <summary>
        /// Gets the radio whose network a radio without one joins: the first possible access point (or, for a bridge,
        /// the first possible bridge) whose network has room, else the first possible one; null when there is none.
        /// </summary>
        public static RadioModel GetRadioToJoin(RadioModel radio)
        {
            List<RadioModel> possibleRadios = IsBridge(radio.CurrentOperatingMode)
                ? GetPossibleBridges(radio.CurrentOperatingMode, radio.CurrentProtocol)
                : GetPossibleAccessPoints(radio);
            return possibleRadios.FirstOrDefault(r => IsConnectionPossible(r)) ?? possibleRadios.FirstOrDefault();
        }

        /// <summary>
        /// Tells whether one more radio can join the network of the access point (or bridge), within its device's network size.
        /// </summary>
        public static bool IsConnectionPossible(RadioModel accessPointRadio)
        {
            return GetNetworkIdOfPossibleAccessPoint(accessPointRadio.NetworkId, accessPointRadio.Device.DeviceMetadata.MaxNetworkSize) != null;
        }

        /// <summary>
        /// Gets the network id when the network has fewer radios than the maximum network size, else null.
        /// </summary>
        public static string GetNetworkIdOfPossibleAccessPoint(string networkId, int maxNetworkSize)
        {
            return AppRepository.Instance.RadioDictionary.Values.Count(r => r.NetworkId == networkId) < maxNetworkSize ? networkId : null;
        }

        /// <summary>
        /// Sets the accessory gain of the device's radios that have an antenna included.
        /// </summary>
        public static void SetIncludedAntenna(DeviceModel device)
        {
            foreach (int radioId in device.DeviceMetadata.Radios.Keys)
            {
                RadioModel radio = AppRepository.Instance.RadioDictionary[GetRadioKey(device, radioId)];
                if (radio.RadioMetadata.HasAntennaIncluded)
                {
                    AccessoriesHelper.SetTotalAccessoryGain(radio);
                }
            }
        }

        #endregion

        #region New plan

        /// <summary>
        /// Gets the product lines that have models in the plan (see <see cref="IsModelInPlan"/>), each with those
        /// models. In the device-parameter flow one of them must have the selected master interface and together
        /// they must have the selected slave interfaces; when asked and a network size was chosen, the line's
        /// device counts must meet the chosen range.
        /// </summary>
        /// <param name="newPlan">The plan the user chose.</param>
        /// <param name="useNetworkSize">Whether the chosen network size limits the lines.</param>
        /// <returns>The matching product lines, in catalogue order.</returns>
        public static List<FilteredProductLine> FilterProductLine(NewPlanModel newPlan, bool useNetworkSize)
        {
            List<FilteredProductLine> filteredProductLines = new List<FilteredProductLine>();

            foreach (ProductLineModel productLine in MetadataRepository.Instance.ProductLineDictionary.Values)
            {
                if (useNetworkSize && newPlan.MaxDeviceCount > 0 &&
                    (productLine.MinDeviceCount > newPlan.MaxDeviceCount || productLine.MaxDeviceCount < newPlan.MinDeviceCount))
                {
                    continue;
                }

                FilteredProductLine filteredProductLine = new FilteredProductLine();
                filteredProductLine.ProductLine = productLine;
                foreach (ModelMetadataModel model in MetadataRepository.Instance.Models.Values)
                {
                    if (model.ProductLine.Id == productLine.Id && IsModelInPlan(model, newPlan))
                    {
                        filteredProductLine.Devices.Add(model);
                    }
                }

                if (filteredProductLine.Devices.Count == 0)
                {
                    continue;
                }

                if (newPlan.FlowBasedOnRegion == false)
                {
                    filteredProductLine.HasMasterInterfaceSupport = filteredProductLine.Devices.Any(model =>
                        model.MasterInterfaces != null && model.MasterInterfaces.Contains(newPlan.SelectedMasterInterface));
                    filteredProductLine.HasSlaveInterfaceSupport = newPlan.SelectedSlaveInterfaces
                        .Where(slaveInterface => slaveInterface.Value)
                        .All(slaveInterface => filteredProductLine.Devices.Any(model =>
                            model.SlaveInterfaces != null && model.SlaveInterfaces.Contains(slaveInterface.Key)));

                    if (!filteredProductLine.HasMasterInterfaceSupport || !filteredProductLine.HasSlaveInterfaceSupport)
                    {
                        continue;
                    }
                }

                filteredProductLines.Add(filteredProductLine);
            }

            return filteredProductLines;
        }

        /// <summary>
        /// Gets the models the plan offers, keyed by model id: the models of the chosen product line that
        /// matched the plan, and the models of other lines that are shown with the chosen line and are sold
        /// in the plan's region (and, in the device-parameter flow, work on a selected frequency).
        /// </summary>
        /// <param name="newPlan">The plan, with its chosen product line.</param>
        /// <param name="filteredProductLines">The product lines that match the plan, as <see cref="FilterProductLine"/> gives them.</param>
        /// <returns>The models of the plan keyed by model id; empty when the chosen line is not among the lines.</returns>
        public static Dictionary<string, ModelMetadataModel> SelectProductLine(NewPlanModel newPlan, List<FilteredProductLine> filteredProductLines)
        {
            Dictionary<string, ModelMetadataModel> selectedModels = new Dictionary<string, ModelMetadataModel>();
            string productLineId = newPlan.SelectedProductLine.Id;
            FilteredProductLine chosenProductLine = filteredProductLines.FirstOrDefault(filtered => filtered.ProductLine.Id == productLineId);
            if (chosenProductLine == null)
            {
                return selectedModels;
            }

            foreach (ModelMetadataModel model in chosenProductLine.Devices)
            {
                selectedModels[model.ModelId] = model;
            }

            foreach (ModelMetadataModel model in MetadataRepository.Instance.Models.Values)
            {
                if (model.DisplayWithProductLines != null && model.DisplayWithProductLines.ContainsKey(productLineId) &&
                    IsModelInPlan(model, newPlan))
                {
                    selectedModels[model.ModelId] = model;
                }
            }

            return selectedModels;
        }

        /// <summary>
        /// Tells whether a model is sold in the plan's region and, in the device-parameter flow, has a radio
        /// with a protocol that works on a selected frequency.
        /// </summary>
        private static bool IsModelInPlan(ModelMetadataModel model, NewPlanModel newPlan)
        {
            if (!model.Regions.ContainsKey(newPlan.RegionCode))
            {
                return false;
            }

            if (newPlan.FlowBasedOnRegion != false)
            {
                return true;
            }

            return model.Radios.Values.Any(radio => radio.Protocols.Values.Any(protocol =>
                newPlan.SelectedFrequencies.Any(frequency => frequency.Value && protocol.SupportedOperatingFrequency.Contains(frequency.Key))));
        }

        #endregion
    }
}
