/*
 * Holds good, medium and poor range distances as plain settable doubles on a ModelBase.
 */
namespace TORTARIX.Models
{
    public class RFViewModel : ModelBase
    {
        /// <summary>
        /// Stored as given, with no check against the other two distances.
        /// </summary>
        public double GoodRangeDistance
        {
            get;
            set;
        }

        public double MediumRangeDistance
        {
            get;
            set;
        }

        public double PoorRangeDistance
        {
            get;
            set;
        }

        /// <summary>
        /// RFViewModel
        /// </summary>
        public RFViewModel()
            : base()
        {

        }
    }
}
