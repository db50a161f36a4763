/*
 * Code-behind that only loads the file save view's XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace TORTARIX.Views.Map
{
    public partial class FileSave : UserControl
    {
        public FileSave()
        {
            InitializeComponent();
        }
    }
}
