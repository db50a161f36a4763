/*
 * Holds catalog data for one surge suppressor: id, name, part number, description, connection loss
 * and operating frequencies keyed by string.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace TORTARIX.Models
{
    public class SurgeSuppressorMetadataModel : ModelBase
    {
        #region Constants

        #endregion

        #region Private Variables

        /// <summary>
        /// Starts empty, so reads return a usable dictionary unless the setter is given null.
        /// </summary>
        private Dictionary<string, double> _operatingFrequencies = new Dictionary<string, double>();

        public const string DescriptionPropName = "Description";

        #endregion

        #region Public Properties

        public string Id { get; set; }

        public string Name { get; set; }

        public string PartNumber { get; set; }

        /// <summary>
        /// Plain auto-property; assigning it raises no change notification.
        /// </summary>
        public string Description { get; set; }

        public double ConnectionLoss { get; set; }

        public Dictionary<string, double> OperatingFrequencies 
        {
            get { return _operatingFrequencies; }
            set { _operatingFrequencies = value; }
        }
        #endregion
    }
}
