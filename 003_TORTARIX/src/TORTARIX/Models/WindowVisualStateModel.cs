/*
 * Holds four independent boolean flags, one per window named by each property.
 */
namespace TORTARIX.Models
{
    public class WindowVisualStateModel
    {
        public bool IsGridSettingWindowDisplay { get; set; }
        public bool IsNavigationWindowDisplay { get; set; }
        public bool IsDeviceListWindowDisplay { get; set; }
        public bool IsDeviceTagWindowDisplay { get; set; }
    }
}
