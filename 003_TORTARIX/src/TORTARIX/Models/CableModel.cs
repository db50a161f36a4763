/*
 * Wraps one cable metadata model, which the constructor assigns and which cannot be set from
 * outside the class.
 */
namespace TORTARIX.Models
{
    public class CableModel : ModelBase
    {
        public CableMetadataModel MetadataModel { get; private set; }

        public CableModel(CableMetadataModel cableMetdataModel)
        {
            MetadataModel = cableMetdataModel;
        }
    }
}
