/*
 * Computes a radio's net accessory gain in dB-like units by taking the antenna's gain for the
 * radio's current operating frequency and subtracting the frequency-matched losses of its adapter,
 * surge suppressor and cable. Each accessory's value is looked up in its metadata's frequency
 * table; when the current frequency has no entry and the protocol is 802.11n, the "FREQ_2_4_GHz"
 * entry is used. A fixed 0.1 is also deducted for every accessory present, and the result is
 * written back onto the model.
 */
using TORTARIX.Models;

namespace TORTARIX.Helpers
{
    public class AccessoriesHelper
    {
        /// <summary>
        /// Reads the radio's metadata, protocol, frequency and attached accessories, and overwrites
        /// TotalAccessoriesGain; nothing else on the model changes.
        /// </summary>
        public static void SetTotalAccessoryGain(RadioModel radioModel)
        {
            double antennaGain = 0.0;
            double adapterLoss = 0.0;
            double surgeSuppressorLoss = 0.0;
            double cableLoss = 0.0;

            // Counts every present accessory, including an included antenna, to charge the flat
            // 0.1 per-accessory deduction.
            int existingAccessoryCount = 0;

            // An antenna built into the radio takes priority, so any separately attached Antenna
            // is ignored in this case.
            if (radioModel.RadioMetadata.HasAntennaIncluded == true)
            {

                antennaGain = radioModel.RadioMetadata.IncludedAntennaGain;
                existingAccessoryCount++;
            }
            else if (radioModel.Antenna != null)
            {
                // If the frequency is missing and the protocol is not 802.11n, the value stays
                // 0.0.
                if (radioModel.Antenna.MetadataModel.OperatingFrequencies.ContainsKey(radioModel.OperatingFrequency))
                {
                    antennaGain = radioModel.Antenna.MetadataModel.OperatingFrequencies[radioModel.OperatingFrequency];
                }
                else if (radioModel.CurrentProtocol.ProtocolName == "802.11n")
                {
                    antennaGain = radioModel.Antenna.MetadataModel.OperatingFrequencies["FREQ_2_4_GHz"];
                }
                // The antenna counts toward the deduction even when no gain value was found for
                // it.
                existingAccessoryCount++;
            }
            if (radioModel.Adapter != null)
            {
                if (radioModel.Adapter.MetadataModel.OperatingFrequencies.ContainsKey(radioModel.OperatingFrequency))
                {
                    adapterLoss = radioModel.Adapter.MetadataModel.OperatingFrequencies[radioModel.OperatingFrequency];
                }
                else if (radioModel.CurrentProtocol.ProtocolName == "802.11n")
                {
                    adapterLoss = radioModel.Adapter.MetadataModel.OperatingFrequencies["FREQ_2_4_GHz"];
                }

                existingAccessoryCount++;
            }
            if (radioModel.SurgeSuppressor != null)
            {
                if (radioModel.SurgeSuppressor.MetadataModel.OperatingFrequencies.ContainsKey(radioModel.OperatingFrequency))
                {
                    surgeSuppressorLoss = radioModel.SurgeSuppressor.MetadataModel.OperatingFrequencies[radioModel.OperatingFrequency];
                }
                else if (radioModel.CurrentProtocol.ProtocolName == "802.11n")
                {
                    surgeSuppressorLoss = radioModel.SurgeSuppressor.MetadataModel.OperatingFrequencies["FREQ_2_4_GHz"];
                }
                existingAccessoryCount++;
            }
            if (radioModel.Cable != null)
            {
                if (radioModel.Cable.MetadataModel.OperatingFrequencies.ContainsKey(radioModel.OperatingFrequency))
                {
                    cableLoss = radioModel.Cable.MetadataModel.OperatingFrequencies[radioModel.OperatingFrequency];
                }
                else if (radioModel.CurrentProtocol.ProtocolName == "802.11n")
                {
                    cableLoss = radioModel.Cable.MetadataModel.OperatingFrequencies["FREQ_2_4_GHz"];
                }
                existingAccessoryCount++;
            }
            // For example, a 5.0 antenna, a 0.5 adapter and a 1.2 cable give 5.0 - (0.5 + 0 + 1.2
            // + 3 * 0.1) = 3.0.
            radioModel.TotalAccessoriesGain = antennaGain - (adapterLoss + surgeSuppressorLoss + cableLoss + (existingAccessoryCount * .1));
        }

    }
}
