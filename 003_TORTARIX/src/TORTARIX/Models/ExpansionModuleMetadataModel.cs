/*
 * Carries an expansion module's text fields: id, name, part number and description.
 */
namespace TORTARIX.Models
{
    public class ExpansionModuleMetadataModel
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string PartNumber { get; set; }

        public string Description { get; set; }
    }
}
