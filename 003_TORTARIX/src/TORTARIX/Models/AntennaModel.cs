/*
 * Wraps an antenna's metadata model; it is set only by the constructor because its setter is
 * private.
 */
namespace TORTARIX.Models
{
    public class AntennaModel : ModelBase
    {

        public AntennaMetadataModel MetadataModel { get; private set; }

        public AntennaModel(AntennaMetadataModel antennaMetadataModel)
        {
            this.MetadataModel = antennaMetadataModel;
        }
    }
}
