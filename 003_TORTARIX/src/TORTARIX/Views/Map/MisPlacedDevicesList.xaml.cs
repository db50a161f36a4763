/*
 * WPF user control code-behind that adds no behaviour beyond loading its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;


namespace TORTARIX.Views.Map
{
    /// <summary>
    /// Interaction logic for MisPlacedDevicesList.xaml
    /// </summary>
    public partial class MisPlacedDevicesList : UserControl
    {
        public MisPlacedDevicesList()
        {
            // Builds the XAML layout; named child elements are null until this runs.
            this.InitializeComponent();
        }
    }
}
