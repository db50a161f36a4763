namespace TORTARIX.Models
{
    /// <summary>
    /// Unit codes of <see cref="FloorPlanModel.Unit"/>.
    /// </summary>
    public enum MapUnit
    {
        Feet = 1,
        Meter = 2,
        Yard = 3,
        KiloMeter = 4,
        Miles = 5
    }
}
