/*
 * Holds accessory compatibility data: lists of expansion-module and wall-mounting-kit metadata,
 * plus lists of accessory groups keyed by an integer under Radios.
 */
using System.Collections.Generic;

namespace TORTARIX.Models
{
    public class AccessoryCompatibilityMetadataModel
    {
        public List<ExpansionModuleMetadataModel> ExpansionModuleList { get; set; }

        public List<WallMountingKitMetadataModel> WallMountingKitList { get; set; }

        public Dictionary<int, List<AccessoryGroupModel>> Radios { get; set; }
    }
}
