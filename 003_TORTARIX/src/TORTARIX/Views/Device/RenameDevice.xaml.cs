/*
 * Code-behind that only loads the rename-device view's XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace TORTARIX.Views.Device
{
    public partial class RenameDevice : UserControl
    {
        public RenameDevice()
        {
            InitializeComponent();
        }
    }
}
