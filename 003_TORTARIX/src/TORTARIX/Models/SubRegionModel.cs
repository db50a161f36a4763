namespace TORTARIX.Models
{
    /// <summary>
    /// A sub-region of a <see cref="RegionModel"/>.
    /// </summary>
    public class SubRegionModel : ModelBase
    {
        public string SubRegionName { get; set; }
    }
}
