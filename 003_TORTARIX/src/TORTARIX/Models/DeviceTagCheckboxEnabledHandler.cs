/*
 * Callback signature that receives a single boolean enabled state.
 */
using TORTARIX.Models;

namespace TORTARIX.Models
{
    public delegate void DeviceTagCheckboxEnabledHandler(bool IsEnabled);
}
