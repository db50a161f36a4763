namespace TORTARIX.Models
{
    /// <summary>
    /// Values of <see cref="TORTARIX.Repository.AppRepository.FloorPlanStatus"/> under the names the main window uses.
    /// </summary>
    public static class FloorPlanStatusEnum
    {
        /// <summary>No plan is open.</summary>
        public const int FLOORPLAN_NEWROOM = 1;

        /// <summary>A new plan, not changed since it was made.</summary>
        public const int FLOORPLAN_HASNOTCHANGED = 2;

        /// <summary>The plan has changes to save.</summary>
        public const int FLOORPLAN_HASCHANGED = 3;
    }
}
