using System.Linq;
using System.Windows;
using TORTARIX.Repository;

namespace TORTARIX.Models
{
    /// <summary>
    /// ExpansionModule Config model
    /// </summary>
    public class ExpansionModuleModel : ModelBase
    {        
        /// <summary>
        /// Metadatamodel
        /// </summary>
        public ExpansionModuleMetadataModel MetadataModel { get; private set; }

        /// <summary>
        /// Quantity allowed for the given repeater
        /// </summary>
        public int Quantity { get; set; }

        /// <summary>
        /// Initialize ExpansionModule from Metadata
        /// </summary>
        /// <param name="metadataModel">ExpansionModuleMetadataModel on which the ExpansionModuleModel is based on</param>
        public ExpansionModuleModel(ExpansionModuleMetadataModel metadataModel)
            : base()
        {
            MetadataModel = metadataModel;
        }
    }
}
