/*
 * Code-behind that only loads the control's XAML layout and sets no data context itself.
 */
using System.Windows.Controls;
using TORTARIX.ViewModels;

namespace TORTARIX.Views.Map
{
    public partial class NoAccessoriesDevicesList : UserControl
    {
        public NoAccessoriesDevicesList()
        {
            InitializeComponent();
        }
    }
}
