/*
 * Gives the update-bundle view a new UpdateBundleWindowViewModel as its data context once the XAML
 * content exists, so its bindings resolve against it.
 */
using System.Windows.Controls;

using TORTARIX.ViewModels;

namespace TORTARIX.Views.Common
{
    /// <summary>
    /// Interaction logic for UpdateBundleWindow.xaml
    /// </summary>
    public partial class UpdateBundleWindow : UserControl
    {
        #region Constructor
        public UpdateBundleWindow()
        {
            InitializeComponent();

            this.DataContext = new UpdateBundleWindowViewModel();
        }
        #endregion
    }
}
