/*
 * Code-behind that loads the control's XAML layout and binds it to its own view model.
 */
using System.Windows.Controls;
using TORTARIX.ViewModels;

namespace TORTARIX.Views.NewPlan
{
    public partial class SelectDeviceParameters : UserControl
    {
        public SelectDeviceParameters()
        {
            InitializeComponent();
            // Each control instance creates a fresh view model for its bindings.
            DataContext = new SelectDeviceParametersViewModel();
        }
    }
}
