/*
 * Shows the select-flow view; each instance gets its own new SelectFlowViewModel as the
 * DataContext, and its XAML bindings read from that view model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using TORTARIX.ViewModels;

namespace TORTARIX.Views.NewPlan
{
    public partial class SelectFlow : UserControl
    {
        public SelectFlow()
        {
            InitializeComponent();
            DataContext = new SelectFlowViewModel();
        }
    }
}
