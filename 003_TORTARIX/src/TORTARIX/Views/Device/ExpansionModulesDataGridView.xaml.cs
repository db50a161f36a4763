/*
 * Code-behind that only builds the XAML-defined view; it holds no logic.
 */
using System.Windows.Controls;
using TORTARIX.ViewModels;

namespace TORTARIX.Views.Device
{
    public partial class ExpansionModulesDataGridView : UserControl
    {
        public ExpansionModulesDataGridView()
        {
            InitializeComponent();
        }
    }
}
