/*
 * WPF user control code-behind that only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using TORTARIX.Repository;

namespace TORTARIX.Views.Map
{
    public partial class MisplacedDevicesDataGridView : UserControl
    {
        public MisplacedDevicesDataGridView()
        {
            // Builds the paired XAML's elements; named ones stay null until this runs.
            InitializeComponent();
        }
    }
}
