using TORTARIX.Helpers;

namespace TORTARIX.Models
{
    /// <summary>
    /// Values of <see cref="TORTARIX.Repository.AppRepository.FloorPlanStatus"/> under the names the main window uses.
    /// </summary>
    public static class FloorPlanStatusEnum
    {
        /// <summary>No plan is open.</summary>
        public const int FLOORPLAN_NEWROOM = ConsoleConstants.FLOOR_PLAN_STATUS_BLANK;

        /// <summary>A new plan, not changed since it was made.</summary>
        public const int FLOORPLAN_HASNOTCHANGED = ConsoleConstants.FLOOR_PLAN_STATUS_NEW;

        /// <summary>The plan has changes to save.</summary>
        public const int FLOORPLAN_HASCHANGED = ConsoleConstants.FLOOR_PLAN_STATUS_MODIFIED;
    }
}
