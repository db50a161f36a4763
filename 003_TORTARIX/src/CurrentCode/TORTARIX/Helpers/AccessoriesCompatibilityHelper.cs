using System;
using TORTARIX.Models;

namespace TORTARIX.Helpers
{
    /// <summary>
    /// Fills the accessory drop-downs of the device properties from the catalogue's compatibility rules.
    /// </summary>
    public static class AccessoriesCompatibilityHelper
    {
        #region Enums

        /// <summary>
        /// The step of the accessory choice that has just been made.
        /// </summary>
        public enum FlowStep
        {
            Init,
            AntennaSelected,
            InOutDoorAntennaSelection,
            SurgeSuppressorSelection
        }

        #endregion

        #region Methods

        public static void Execute(FlowStep flowStep, DevicePropertiesSelectionData selectionData)
        {
            throw new NotImplementedException();
        }

        public static AdapterMetadataModel GetDefaultAdapter(DevicePropertiesSelectionData selectionData)
        {
            throw new NotImplementedException();
        }

        public static AdapterMetadataModel GetCableDependentAdapter(DevicePropertiesSelectionData selectionData)
        {
            throw new NotImplementedException();
        }

        public static bool HasCableAdapterDependency(DevicePropertiesSelectionData selectionData)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
