using System.Windows.Controls;

namespace TORTARIX.Views.Common
{
    /// <summary>
    /// Shows the value of a slider; its DataContext is a SliderDisplayControlViewModel.
    /// </summary>
    public partial class SliderDisplayControl : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SliderDisplayControl"/> class.
        /// </summary>
        public SliderDisplayControl()
        {
            this.InitializeComponent();
        }
    }
}
