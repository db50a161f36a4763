using TORTARIX.Helpers;

namespace TORTARIX.Models
{
    /// <summary>
    /// Values of <see cref="TORTARIX.Repository.AppRepository.FloorPlanStatus"/> under the names the device code uses.
    /// </summary>
    public static class FloorPlanStatus
    {
        /// <summary>A device property changed: the plan has changes to save.</summary>
        public const int MODEL_PROP_CHANGED = ConsoleConstants.FLOOR_PLAN_STATUS_MODIFIED;
    }
}
