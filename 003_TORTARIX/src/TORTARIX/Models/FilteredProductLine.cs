/*
 * Groups a product line with its device metadata and two flags for master and slave interface
 * support.
 */
using System.Collections.Generic;

namespace TORTARIX.Models
{
    public class FilteredProductLine
    {
        #region Properties
        public ProductLineModel ProductLine { get; set; }
        public List<ModelMetadataModel> Devices { get; private set; }
        public bool HasMasterInterfaceSupport { get; set; }
        public bool HasSlaveInterfaceSupport { get; set; }
        #endregion

        #region Constructor

        /// <summary>
        /// Devices has a private setter, so this one list lives for the whole object and callers
        /// fill it rather than replace it.
        /// </summary>
        public FilteredProductLine()
        {
            Devices = new List<ModelMetadataModel>();
        }
        #endregion
    }
}
