/*
 * Code-behind for a WPF user control whose constructor only loads its XAML-defined layout.
 */
using System.Windows.Controls;

namespace TORTARIX.Views.Map
{
    public partial class NoAccessoriesDevicesDataGridView : UserControl
    {
        public NoAccessoriesDevicesDataGridView()
        {
            InitializeComponent();
        }
    }
}
