/*
 * Code-behind that loads the control's XAML layout, then gives it a view model.
 */
using System.Windows.Controls;
using TORTARIX.ViewModels;

namespace TORTARIX.Views.NewPlan
{
    public partial class SelectProductLine : UserControl
    {
        public SelectProductLine()
        {
            InitializeComponent();
            // Every instance of the control gets a new view model.
            DataContext = new SelectProductLineViewModel();
        }
    }
}
