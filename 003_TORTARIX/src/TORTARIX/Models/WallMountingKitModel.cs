/*
 * Wraps wall mounting kit metadata given to the constructor; unlike the antenna model, the
 * property's public setter lets callers replace it later.
 */
namespace TORTARIX.Models
{
    public class WallMountingKitModel : ModelBase
    {

        public WallMountingKitMetadataModel MetadataModel { get; set; }

        public WallMountingKitModel(WallMountingKitMetadataModel wallMountingKitMetadata)
        {
            this.MetadataModel = wallMountingKitMetadata;
        }
    }
}
