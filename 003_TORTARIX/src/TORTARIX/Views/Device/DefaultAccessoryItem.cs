/*
 * Placeholder accessory item whose Description is the resource text for the accessories combo box
 * default selection; the text is fixed at construction.
 */
using TORTARIX.Resources;

namespace TORTARIX.Views.Device
{
    public class DefaultAccessoryItem
    {
        public const string DescriptionPropName = "Description";

        public string Description { get; private set; }

        public DefaultAccessoryItem()
        {
            this.Description = AppResource.DevicePropertiesAccessoriesComboBoxDefaultSelection;
        }
    }
}
