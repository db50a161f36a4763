using System.Collections.Generic;
using TORTARIX.Models;

namespace TORTARIX.Helpers
{
    /// <summary>
    /// What the Accessories tab of the device properties has chosen so far, and the items each drop-down offers.
    /// </summary>
    public class DevicePropertiesSelectionData
    {
        #region Constructor

        public DevicePropertiesSelectionData()
        {
            DropDownStateDict = new Dictionary<string, AccessoryDropDownStateModel>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the operating frequency key of the radio.
        /// </summary>
        public string OperatingFrequency { get; set; }

        /// <summary>
        /// Gets or sets the accessory groups the catalogue gives the radio.
        /// </summary>
        public List<AccessoryGroupModel> AccessoryGroupModelList { get; set; }

        /// <summary>
        /// Gets or sets the group of the antenna chosen.
        /// </summary>
        public AccessoryGroupModel AccessoryGroupModel { get; set; }

        public object SelectedAntenna { get; set; }

        public object SelectedSurgeSuppressor { get; set; }

        public object SelectedAdapter { get; set; }

        public object SelectedCable { get; set; }

        /// <summary>
        /// Gets or sets whether the antenna is used outdoor (with a surge suppressor); null while not chosen.
        /// </summary>
        public bool? WithSurgeSuppressor { get; set; }

        /// <summary>
        /// Gets or sets whether the group of the antenna chosen has surge suppressors.
        /// </summary>
        public bool HasSurgeSuppressor { get; set; }

        /// <summary>
        /// Gets the state of each drop-down, by drop-down name (ConsoleConstants.*_DROP_DOWN_DICT).
        /// </summary>
        public Dictionary<string, AccessoryDropDownStateModel> DropDownStateDict { get; private set; }

        #endregion
    }
}
