using System.Windows.Controls;

namespace TORTARIX.Views.Map
{
    /// <summary>
    /// Asks the format of the bill of materials: a CSV file or the report window.
    /// Its data context is the <see cref="TORTARIX.ViewModels.BOMFormatSelectionViewModel"/> that the main window sets on the child window.
    /// </summary>
    public partial class BOMFormatSelectionView : UserControl
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="BOMFormatSelectionView"/> class.
        /// </summary>
        public BOMFormatSelectionView()
        {
            this.InitializeComponent();
        }

        #endregion
    }
}
