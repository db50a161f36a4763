namespace TORTARIX.ViewModels
{
    /// <summary>
    /// Values of <see cref="TORTARIX.Repository.AppRepository.FloorPlanStatus"/> under the names the map settings use.
    /// </summary>
    public enum FloorplanStatus
    {
        /// <summary>The map was edited: the plan has changes to save.</summary>
        Edit = 3
    }
}
