using System.Collections.Generic;
using System.Linq;
using TORTARIX.Models;
using TORTARIX.Views.Device;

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

        /// <summary>
        /// Sets the items and state of the antenna, surge suppressor, adapter and cable drop-downs
        /// after the given step; the first item of each drop-down is the "none" item.
        /// </summary>
        /// <param name="flowStep">The step that has just been made.</param>
        /// <param name="selectionData">The choices made so far; receives the drop-down states.</param>
        public static void Execute(FlowStep flowStep, DevicePropertiesSelectionData selectionData)
        {
            switch (flowStep)
            {
                case FlowStep.Init:
                    selectionData.AccessoryGroupModel = null;
                    selectionData.HasSurgeSuppressor = false;
                    SetDropDownState(selectionData, ConsoleConstants.ANTENNA_DROP_DOWN_DICT, GetAntennas(selectionData));
                    SetDropDownState(selectionData, ConsoleConstants.SURGE_SUPPRESSOR_DROP_DOWN_DICT, null);
                    SetFlowDropDownStates(selectionData, null);
                    break;
                case FlowStep.AntennaSelected:
                    selectionData.AccessoryGroupModel = GetAccessoryGroup(selectionData);
                    selectionData.HasSurgeSuppressor = selectionData.AccessoryGroupModel != null
                        && selectionData.AccessoryGroupModel.SurgeSuppressorList != null
                        && selectionData.AccessoryGroupModel.SurgeSuppressorList.Count > 0;
                    SetDropDownState(selectionData, ConsoleConstants.SURGE_SUPPRESSOR_DROP_DOWN_DICT, null);
                    SetFlowDropDownStates(selectionData, null);
                    break;
                case FlowStep.InOutDoorAntennaSelection:
                    if (selectionData.WithSurgeSuppressor == true && selectionData.AccessoryGroupModel != null)
                    {
                        SetDropDownState(selectionData, ConsoleConstants.SURGE_SUPPRESSOR_DROP_DOWN_DICT, selectionData.AccessoryGroupModel.SurgeSuppressorList);
                    }
                    else
                    {
                        SetDropDownState(selectionData, ConsoleConstants.SURGE_SUPPRESSOR_DROP_DOWN_DICT, null);
                    }
                    SetFlowDropDownStates(selectionData, GetSurgeProtectionFlow(selectionData));
                    break;
                case FlowStep.SurgeSuppressorSelection:
                    SetFlowDropDownStates(selectionData, GetSurgeProtectionFlow(selectionData));
                    break;
            }
        }

        /// <summary>
        /// Gets the adapter the catalogue recommends for the antenna group and the indoor/outdoor choice made.
        /// </summary>
        /// <param name="selectionData">The choices made so far.</param>
        /// <returns>The default adapter, or null when there is none.</returns>
        public static AdapterMetadataModel GetDefaultAdapter(DevicePropertiesSelectionData selectionData)
        {
            SurgeProtectionFlowModel surgeProtectionFlow = GetSurgeProtectionFlow(selectionData);
            return surgeProtectionFlow != null ? surgeProtectionFlow.DefaultAdapter : null;
        }

        /// <summary>
        /// Gets the adapter an extension cable needs, when a cable is chosen in a flow that ties cable and adapter.
        /// </summary>
        /// <param name="selectionData">The choices made so far.</param>
        /// <returns>The adapter to use with the cable, or null when the cable asks for none.</returns>
        public static AdapterMetadataModel GetCableDependentAdapter(DevicePropertiesSelectionData selectionData)
        {
            if (!(selectionData.SelectedCable is CableMetadataModel) || !HasCableAdapterDependency(selectionData))
            {
                return null;
            }
            AdapterCompactibilityModel adapterCompactibilityModel = GetSurgeProtectionFlow(selectionData).AdapterList
                .FirstOrDefault(adapter => adapter.DependsOn == ConsoleConstants.CABLE_DEPENDENT_ADAPTER);
            return adapterCompactibilityModel != null ? adapterCompactibilityModel.AdapterMetadataModel : null;
        }

        /// <summary>
        /// Gets whether the flow in use ties the extension cable to the adapter (a change of adapter resets the cable).
        /// </summary>
        /// <param name="selectionData">The choices made so far.</param>
        /// <returns>True when cable and adapter depend on each other.</returns>
        public static bool HasCableAdapterDependency(DevicePropertiesSelectionData selectionData)
        {
            SurgeProtectionFlowModel surgeProtectionFlow = GetSurgeProtectionFlow(selectionData);
            return surgeProtectionFlow != null && surgeProtectionFlow.HasExtensionCableDependency;
        }

        private static IEnumerable<object> GetAntennas(DevicePropertiesSelectionData selectionData)
        {
            if (selectionData.AccessoryGroupModelList == null)
            {
                return null;
            }
            return selectionData.AccessoryGroupModelList
                .Where(group => group.AntennaList != null)
                .SelectMany(group => group.AntennaList)
                .Select(antenna => antenna.AntennaMetadataModel)
                .Where(antenna => antenna.OperatingFrequencies.ContainsKey(selectionData.OperatingFrequency))
                .Distinct();
        }

        private static AccessoryGroupModel GetAccessoryGroup(DevicePropertiesSelectionData selectionData)
        {
            if (!(selectionData.SelectedAntenna is AntennaMetadataModel) || selectionData.AccessoryGroupModelList == null)
            {
                return null;
            }
            return selectionData.AccessoryGroupModelList.FirstOrDefault(group => group.AntennaList != null
                && group.AntennaList.Any(antenna => antenna.AntennaMetadataModel == selectionData.SelectedAntenna));
        }

        private static SurgeProtectionFlowModel GetSurgeProtectionFlow(DevicePropertiesSelectionData selectionData)
        {
            if (selectionData.AccessoryGroupModel == null)
            {
                return null;
            }
            return selectionData.WithSurgeSuppressor == true
                ? selectionData.AccessoryGroupModel.WithSurgeProtectionFlow
                : selectionData.AccessoryGroupModel.WithoutSurgeProtectionFlow;
        }

        private static void SetFlowDropDownStates(DevicePropertiesSelectionData selectionData, SurgeProtectionFlowModel surgeProtectionFlow)
        {
            if (surgeProtectionFlow == null)
            {
                SetDropDownState(selectionData, ConsoleConstants.ADAPTER_DROP_DOWN_DICT, null);
                SetDropDownState(selectionData, ConsoleConstants.CABLE_DROP_DOWN_DICT, null);
                return;
            }
            SetDropDownState(selectionData, ConsoleConstants.ADAPTER_DROP_DOWN_DICT,
                surgeProtectionFlow.AdapterList != null ? surgeProtectionFlow.AdapterList.Select(adapter => adapter.AdapterMetadataModel) : null);
            SetDropDownState(selectionData, ConsoleConstants.CABLE_DROP_DOWN_DICT, surgeProtectionFlow.CableList);
        }

        private static void SetDropDownState(DevicePropertiesSelectionData selectionData, string dropDownName, IEnumerable<object> items)
        {
            AccessoryDropDownStateModel stateModel = new AccessoryDropDownStateModel();
            stateModel.Items.Add(new DefaultAccessoryItem());
            if (items != null)
            {
                stateModel.Items.AddRange(items);
            }
            stateModel.IsEnable = stateModel.Items.Count > 1;
            selectionData.DropDownStateDict[dropDownName] = stateModel;
        }

        #endregion
    }
}
