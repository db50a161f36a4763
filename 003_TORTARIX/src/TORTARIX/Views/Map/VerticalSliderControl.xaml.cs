/*
 * Code-behind whose constructor only loads the control's XAML through InitializeComponent.
 */
using TORTARIX.ViewModels;

namespace TORTARIX.Views.Map
{
    public partial class VerticalSliderControl
    {
        public VerticalSliderControl()
        {
            this.InitializeComponent();            
        }
    }
}
