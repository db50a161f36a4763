/*
 * Region with a display name and code, plus its sub-regions. Only RegionName raises change
 * notification through ModelBase; RegionCode and SubRegions are plain properties that notify
 * nothing.
 */
using System.Collections.Generic;

namespace TORTARIX.Models
{
    public class RegionModel : ModelBase
    {
        public const string RegionNamePropName = "RegionName";        
        private string _regionName;

        public List<SubRegionModel> SubRegions { get; set; }

        public RegionModel()
        {
        }
       
        public string RegionName
        {
            get { return _regionName; }
            set
            {
                // Assigning an equal string does nothing, so listeners hear only real changes; the
                // comparison is by string value.
                if (_regionName != value)
                {
                    _regionName = value;
                    NotifyPropertyChanged(RegionNamePropName);
                }
            }
        }

        public string RegionCode { get; set; }
       
    }
}
