namespace TORTARIX.Models
{
    /// <summary>
    /// Unit codes of <see cref="FloorPlanModel.Unit"/> as integers, the form the repository sets.
    /// </summary>
    public static class FloorPlanUnit
    {
        public const int Meter = (int)MapUnit.Meter;
    }
}
