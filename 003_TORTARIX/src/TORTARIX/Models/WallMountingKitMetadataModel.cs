namespace TORTARIX.Models
{
    /// <summary>
    /// A wall mounting kit of the catalogue.
    /// </summary>
    public class WallMountingKitMetadataModel : ModelBase
    {
        #region Properties

        public const string DescriptionPropName = "Description";

        public string Id { get; set; }

        public string Name { get; set; }

        public string PartNumber { get; set; }

        public string Description { get; set; }

        #endregion
    }
}
