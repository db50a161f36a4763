using TORTARIX.Repository;

namespace TORTARIX.Models
{
    /// <summary>
    /// The state of the location map.
    /// </summary>
    public class LocationMapModel : ModelBase
    {
        /// <summary>
        /// Gets or sets the status of the plan; it is <see cref="AppRepository.FloorPlanStatus"/>, which the map watches.
        /// </summary>
        public int FloorPlanStatus
        {
            get { return AppRepository.Instance.FloorPlanStatus; }
            set { AppRepository.Instance.FloorPlanStatus = value; }
        }
    }
}
