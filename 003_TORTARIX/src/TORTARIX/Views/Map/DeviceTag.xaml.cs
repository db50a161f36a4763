using System.Windows;
using System.Windows.Controls;

namespace TORTARIX.Views.Map
{
    public partial class DeviceTag : UserControl
    {
        public DeviceTag()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Handles the Click event of the DeviceTagCheckbox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void DeviceTagCheckbox_Click(object sender, RoutedEventArgs e)
        {
            
        }
    }
}
