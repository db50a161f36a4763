/*
 * Tests the device helpers that run without a dispatcher: the conversion between a GPS position
 * and a map offset, the rename rules, and the operating-mode rules that pick which radios act as
 * access points or bridges. AddRadio builds radio metadata in memory, registers it on its model
 * under its id and makes its first mode the default, so the order of the modes passed in decides
 * each radio's default. The rename view model is created, and its DeviceName set, by reflection
 * through the type and property names.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using TORTARIX.Helpers;
using TORTARIX.Models;
using TORTARIX.ViewModels;
using Xunit;

namespace TORTARIX.Tests
{
    /// <summary>
    /// Devices on the map. What adds to the repository's device and radio dictionaries (placing a device,
    /// the network rules that read the placed radios) needs WPF's dispatcher and can't run here.
    /// </summary>
    public class DeviceTests
    {
        /// <summary>
        /// At least one mode must be given, because the first mode becomes the default.
        /// </summary>
        private static RadioMetadataModel AddRadio(ModelMetadataModel model, int radioId, params string[] modes)
        {
            RadioMetadataModel radio = new RadioMetadataModel(model) { RadioId = radioId };
            foreach (string mode in modes)
            {
                radio.OperatingModes.Add(new OperatingModeMetadataModel(radio) { Mode = mode });
            }

            radio.DefaultOperatingMode = radio.OperatingModes[0];
            model.Radios.Add(radioId, radio);
            return radio;
        }

        [Fact]
        public void GpsPositionAndMapOffsetConvertBothWays()
        {
            // Moving one degree north at the same longitude gives X ≈ 0 and Y equal to
            // ONE_DEGREE_LATITUDE_IN_KM, so the offset is in kilometres and Y grows northward.
            Point oneDegreeNorth = GPSHelper.GetXYCoordinate(48.0, 11.0, 49.0, 11.0);
            Assert.Equal(0.0, oneDegreeNorth.X, 6);
            Assert.Equal(ConsoleConstants.ONE_DEGREE_LATITUDE_IN_KM, oneDegreeNorth.Y, 3);

            // Moving south and east gives a positive X and a negative Y. Converting back restores
            // the latitude to six places but the longitude only to three.
            Point offset = GPSHelper.GetXYCoordinate(48.0, 11.0, 47.9, 11.2);
            Assert.True(offset.X > 0 && offset.Y < 0);
            Tuple<double, double> back = GPSHelper.GetGPSCoordinate(48.0, 11.0, offset);
            Assert.Equal(47.9, back.Item1, 6);
            Assert.Equal(11.2, back.Item2, 3);

            // Going from 179.9 to -179.9 crosses the ±180° meridian, and the result must come back
            // as -179.9 rather than 180.1.
            Tuple<double, double> acrossDateLine = GPSHelper.GetGPSCoordinate(0.0, 179.9, GPSHelper.GetXYCoordinate(0.0, 179.9, 0.0, -179.9));
            Assert.Equal(-179.9, acrossDateLine.Item2, 6);
        }

        [Fact]
        public void RenameRequiresANameOfAtMostTwentyCharacters()
        {
            DeviceModel device = new DeviceModel(new ModelMetadataModel { ModelId = "MOD_X" }, 1) { DeviceName = "X-1" };
            Type viewModelType = typeof(DeviceModel).Assembly.GetType("TORTARIX.ViewModels.RenameDeviceViewModel");
            // The view model's constructor takes the device as its only argument.
            ViewModelBase viewModel = (ViewModelBase)Activator.CreateInstance(viewModelType, device);

            // A whitespace-only name is invalid, and the IDataErrorInfo indexer must report an
            // error for "DeviceName".
            SetDeviceName(viewModel, "  ");
            viewModel.Validate();
            Assert.False(viewModel.IsValid);
            Assert.NotNull(((IDataErrorInfo)viewModel)["DeviceName"]);

            // The limit is inclusive: 21 characters are rejected and exactly 20 are accepted.
            SetDeviceName(viewModel, new string('a', 21));
            viewModel.Validate();
            Assert.False(viewModel.IsValid);

            SetDeviceName(viewModel, new string('a', 20));
            viewModel.Validate();
            Assert.True(viewModel.IsValid);
        }

        private static void SetDeviceName(ViewModelBase viewModel, string name)
        {
            viewModel.GetType().GetProperty("DeviceName").SetValue(viewModel, name);
        }

        [Fact]
        public void AccessPointAndBridgeModesAreTheModesThatNameANetwork()
        {
            ModelMetadataModel model = new ModelMetadataModel();
            RadioMetadataModel radio = AddRadio(model, 1, "AP_INFRA", "AP_ADHOC", "AP_PTP", "EP_INFRA", "EP_ADHOC", "EP_PTP", "RP_INFRA", "RP_ADHOC", "RP_PTP", "BRIDGE_ADHOC");

            // Where keeps the declared order. AP_ modes count as access points, and only
            // BRIDGE_ADHOC counts as a bridge; the EP_ and RP_ modes are neither.
            Assert.Equal(new[] { "AP_INFRA", "AP_ADHOC", "AP_PTP" }, radio.OperatingModes.Where(CommonHelper.IsAccessPoint).Select(m => m.Mode));
            Assert.Equal(new[] { "BRIDGE_ADHOC" }, radio.OperatingModes.Where(CommonHelper.IsBridge).Select(m => m.Mode));
        }

        [Fact]
        public void DraggedRadioTakesTheDraggedModeAndTheOtherRadiosTheirDefaults()
        {
            ModelMetadataModel accessPoint = new ModelMetadataModel();
            RadioMetadataModel radio1 = AddRadio(accessPoint, 1, "AP_INFRA", "EP_INFRA");
            RadioMetadataModel radio2 = AddRadio(accessPoint, 2, "AP_INFRA", "EP_INFRA");

            // radio1 dragged in EP_INFRA is not an access point, but radio2 keeps its AP_INFRA
            // default, so only radio2 is returned. Dragged in AP_INFRA, both radios are returned.
            Assert.Equal(new[] { radio2 }, CommonHelper.GetAccessPointModels(radio1.OperatingModes[1]));
            Assert.Equal(new[] { radio1, radio2 }, CommonHelper.GetAccessPointModels(radio1.OperatingModes[0]));
            Assert.Empty(CommonHelper.GetBridgeModels(radio1.OperatingModes[0]));

            ModelMetadataModel client = new ModelMetadataModel();
            RadioMetadataModel clientRadio = AddRadio(client, 1, "EP_INFRA", "BRIDGE_ADHOC");

            // Dragged in BRIDGE_ADHOC, the client radio is a bridge. In its EP_INFRA default it is
            // neither a bridge nor, in any mode, an access point.
            Assert.Equal(new[] { clientRadio }, CommonHelper.GetBridgeModels(clientRadio.OperatingModes[1]));
            Assert.Empty(CommonHelper.GetBridgeModels(clientRadio.OperatingModes[0]));
            Assert.Empty(CommonHelper.GetAccessPointModels(clientRadio.OperatingModes[1]));
        }
    }
}
