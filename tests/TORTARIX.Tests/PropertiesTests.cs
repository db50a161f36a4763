/*
 * Drives AccessoriesCompatibilityHelper through the accessory steps of the device properties,
 * using a DevicePropertiesSelectionData built in the constructor, and checks AccessoriesHelper's
 * total gain. The outdoor group has one 900 MHz antenna, one surge suppressor and two flows. With
 * surge protection it offers a default adapter, a cable-dependent adapter and a cable; without it,
 * an indoor adapter and the cable. The other group holds a 900 MHz yagi and a 2.4 GHz antenna.
 * Each drop-down list starts with a DefaultAccessoryItem placeholder, which Items checks and
 * skips.
 */
using System.Collections.Generic;
using System.Linq;
using TORTARIX.Helpers;
using TORTARIX.Models;
using TORTARIX.Views.Device;
using Xunit;

namespace TORTARIX.Tests
{
    /// <summary>
    /// The accessory choice of the device properties. The flow runs over the selection data the view builds
    /// from the radio: its frequency and its catalogue accessory groups.
    /// </summary>
    public class PropertiesTests
    {
        /// <summary>
        /// The same key is used for the antennas' frequencies, the selection's operating frequency
        /// and the gain tables.
        /// </summary>
        private const string Freq900 = "FREQ_900_MHz";

        /// <summary>
        /// Each antenna gets a gain of 5 at its one frequency. The gain test raises _omni900's gain
        /// to 8, which does not leak because each test gets new fields.
        /// </summary>
        private readonly AntennaMetadataModel _omni900 = Antenna("ANT_OMNI_900", Freq900);
        private readonly AntennaMetadataModel _yagi900 = Antenna("ANT_YAGI_900", Freq900);
        private readonly AntennaMetadataModel _omni24 = Antenna("ANT_OMNI_24", "FREQ_2_4_GHz");
        private readonly SurgeSuppressorMetadataModel _surge1 = new SurgeSuppressorMetadataModel { Id = "SS_1" };
        private readonly SurgeSuppressorMetadataModel _surge2 = new SurgeSuppressorMetadataModel { Id = "SS_2" };
        private readonly AdapterMetadataModel _defaultAdapter = new AdapterMetadataModel { Id = "ADP_DEFAULT" };
        private readonly AdapterMetadataModel _cableAdapter = new AdapterMetadataModel { Id = "ADP_CABLE" };
        private readonly AdapterMetadataModel _indoorAdapter = new AdapterMetadataModel { Id = "ADP_INDOOR" };
        private readonly CableMetadataModel _cable = new CableMetadataModel { Id = "CBL" };
        private readonly DevicePropertiesSelectionData _selection = new DevicePropertiesSelectionData();
        private readonly AccessoryGroupModel _outdoorGroup;

        public PropertiesTests()
        {
            // The tie between cable and adapter comes from HasExtensionCableDependency together
            // with the adapter marked CABLE_DEPENDENT_ADAPTER. Both exist only in the flow with
            // surge protection.
            _outdoorGroup = new AccessoryGroupModel
            {
                AntennaList = Antennas(_omni900),
                SurgeSuppressorList = new List<SurgeSuppressorMetadataModel> { _surge1 },
                WithSurgeProtectionFlow = new SurgeProtectionFlowModel
                {
                    HasExtensionCableDependency = true,
                    DefaultAdapter = _defaultAdapter,
                    AdapterList = new List<AdapterCompactibilityModel>
                    {
                        new AdapterCompactibilityModel { AdapterMetadataModel = _defaultAdapter },
                        new AdapterCompactibilityModel { AdapterMetadataModel = _cableAdapter, SupportsExtensionCable = true, DependsOn = ConsoleConstants.CABLE_DEPENDENT_ADAPTER }
                    },
                    CableList = new List<CableMetadataModel> { _cable }
                },
                WithoutSurgeProtectionFlow = new SurgeProtectionFlowModel
                {
                    AdapterList = new List<AdapterCompactibilityModel> { new AdapterCompactibilityModel { AdapterMetadataModel = _indoorAdapter } },
                    CableList = new List<CableMetadataModel> { _cable }
                }
            };
            // This group's only flow is empty. Its 2.4 GHz antenna is filtered out at Init because
            // the selection's frequency is 900 MHz.
            AccessoryGroupModel otherGroup = new AccessoryGroupModel
            {
                AntennaList = Antennas(_yagi900, _omni24),
                SurgeSuppressorList = new List<SurgeSuppressorMetadataModel> { _surge2 },
                WithoutSurgeProtectionFlow = new SurgeProtectionFlowModel()
            };
            _selection.OperatingFrequency = Freq900;
            _selection.AccessoryGroupModelList = new List<AccessoryGroupModel> { _outdoorGroup, otherGroup };
        }

        [Fact]
        public void FlowOffersAntennasOfTheFrequencyThenSurgeSuppressorsAndAdaptersOfTheAntennaGroup()
        {
            // Init lists the 900 MHz antennas of every group in group order and enables only the
            // antenna drop-down.
            AccessoriesCompatibilityHelper.Execute(AccessoriesCompatibilityHelper.FlowStep.Init, _selection);
            Assert.Equal(new object[] { _omni900, _yagi900 }, Items(ConsoleConstants.ANTENNA_DROP_DOWN_DICT));
            Assert.True(_selection.DropDownStateDict[ConsoleConstants.ANTENNA_DROP_DOWN_DICT].IsEnable);
            Assert.False(_selection.DropDownStateDict[ConsoleConstants.SURGE_SUPPRESSOR_DROP_DOWN_DICT].IsEnable);

            _selection.SelectedAntenna = _omni900;
            // AntennaSelected picks the group that lists the chosen antenna. Because that group
            // has a surge suppressor, HasSurgeSuppressor is true.
            AccessoriesCompatibilityHelper.Execute(AccessoriesCompatibilityHelper.FlowStep.AntennaSelected, _selection);
            Assert.Same(_outdoorGroup, _selection.AccessoryGroupModel);
            Assert.True(_selection.HasSurgeSuppressor);

            _selection.WithSurgeSuppressor = true;
            // With a suppressor, the lists come from the with-surge flow, and its DefaultAdapter
            // becomes the default adapter.
            AccessoriesCompatibilityHelper.Execute(AccessoriesCompatibilityHelper.FlowStep.InOutDoorAntennaSelection, _selection);
            Assert.Equal(new object[] { _surge1 }, Items(ConsoleConstants.SURGE_SUPPRESSOR_DROP_DOWN_DICT));
            Assert.Equal(new object[] { _defaultAdapter, _cableAdapter }, Items(ConsoleConstants.ADAPTER_DROP_DOWN_DICT));
            Assert.Same(_defaultAdapter, AccessoriesCompatibilityHelper.GetDefaultAdapter(_selection));

            _selection.WithSurgeSuppressor = false;
            // Without a suppressor, only the placeholder is left in the suppressor list, the
            // adapters come from the other flow, and that flow's missing DefaultAdapter gives
            // null.
            AccessoriesCompatibilityHelper.Execute(AccessoriesCompatibilityHelper.FlowStep.InOutDoorAntennaSelection, _selection);
            Assert.Empty(Items(ConsoleConstants.SURGE_SUPPRESSOR_DROP_DOWN_DICT));
            Assert.Equal(new object[] { _indoorAdapter }, Items(ConsoleConstants.ADAPTER_DROP_DOWN_DICT));
            Assert.Null(AccessoriesCompatibilityHelper.GetDefaultAdapter(_selection));
        }

        [Fact]
        public void CableChoosesTheCableDependentAdapterOnlyInAFlowThatTiesThem()
        {
            _selection.SelectedAntenna = _omni900;
            AccessoriesCompatibilityHelper.Execute(AccessoriesCompatibilityHelper.FlowStep.AntennaSelected, _selection);
            _selection.WithSurgeSuppressor = true;
            // In the flow that ties them, choosing a real cable selects the adapter marked
            // CABLE_DEPENDENT_ADAPTER.
            _selection.SelectedCable = _cable;
            Assert.True(AccessoriesCompatibilityHelper.HasCableAdapterDependency(_selection));
            Assert.Same(_cableAdapter, AccessoriesCompatibilityHelper.GetCableDependentAdapter(_selection));

            // The placeholder counts as no cable, so no cable-dependent adapter is returned.
            _selection.SelectedCable = new DefaultAccessoryItem();
            Assert.Null(AccessoriesCompatibilityHelper.GetCableDependentAdapter(_selection));

            // The flow without surge protection has no tie, so even a real cable gives false and
            // null.
            _selection.WithSurgeSuppressor = false;
            _selection.SelectedCable = _cable;
            Assert.False(AccessoriesCompatibilityHelper.HasCableAdapterDependency(_selection));
            Assert.Null(AccessoriesCompatibilityHelper.GetCableDependentAdapter(_selection));
        }

        private IEnumerable<object> Items(string dropDownName)
        {
            List<object> items = _selection.DropDownStateDict[dropDownName].Items;
            // Every list must begin with the placeholder, which is then skipped.
            Assert.IsType<DefaultAccessoryItem>(items[0]);
            return items.Skip(1);
        }

        private static AntennaMetadataModel Antenna(string id, string frequency)
        {
            AntennaMetadataModel antenna = new AntennaMetadataModel { Id = id };
            antenna.OperatingFrequencies.Add(frequency, 5);
            return antenna;
        }

        private static List<AntennaCompactibilityModel> Antennas(params AntennaMetadataModel[] antennas)
        {
            // Each antenna is wrapped in a compatibility entry with no other settings.
            return antennas.Select(antenna => new AntennaCompactibilityModel { AntennaMetadataModel = antenna }).ToList();
        }
    
        [Fact]
        public void TotalAccessoryGainIsAntennaGainLessTheLossesOfTheOtherAccessories()
        {
            ModelMetadataModel model = new ModelMetadataModel { ModelId = "MOD_X" };
            RadioMetadataModel radioMetadata = new RadioMetadataModel(model) { RadioId = 1, DefaultProtocol = new Protocol_Twe_900() };
            RadioModel radio = new RadioModel(new DeviceModel(model, 1), radioMetadata, null);
            // At 900 MHz the antenna gains 8, the adapter loses 0.5 and the cable loses 1.5.
            _omni900.OperatingFrequencies[Freq900] = 8;
            _defaultAdapter.OperatingFrequencies[Freq900] = 0.5;
            _cable.OperatingFrequencies[Freq900] = 1.5;
            radio.Antenna = new AntennaModel(_omni900);
            radio.Adapter = new AdapterModel(_defaultAdapter);
            radio.Cable = new CableModel(_cable);

            // The Twe_900 protocol sets the operating frequency to FREQ_900_MHz. The total is 8 −
            // (0.5 + 1.5 + 3 × 0.1) = 5.7.
            AccessoriesHelper.SetTotalAccessoryGain(radio);

            Assert.Equal(Freq900, radio.OperatingFrequency);
            Assert.Equal(8 - (0.5 + 1.5 + 3 * 0.1), radio.TotalAccessoriesGain, 6);

            // The 2.4 GHz antenna has no entry at 900 MHz and counts as 0, so the total is 0 − 2.3
            // = −2.3.
            radio.Antenna = new AntennaModel(_omni24);
            AccessoriesHelper.SetTotalAccessoryGain(radio);
            Assert.Equal(0 - (0.5 + 1.5 + 3 * 0.1), radio.TotalAccessoriesGain, 6);

            // With an included antenna, its gain of 2 is used instead of the fitted antenna's, so
            // the total is 2 − 2.3 = −0.3.
            radioMetadata.HasAntennaIncluded = true;
            radioMetadata.IncludedAntennaGain = 2;
            AccessoriesHelper.SetTotalAccessoryGain(radio);
            Assert.Equal(2 - (0.5 + 1.5 + 3 * 0.1), radio.TotalAccessoriesGain, 6);
        }
    }
}
