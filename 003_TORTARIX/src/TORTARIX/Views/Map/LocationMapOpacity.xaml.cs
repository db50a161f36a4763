/*
 * Keeps the opacity slider and the OpacitySliderValue of LocationMapOpacityViewModel in step. The
 * slider works on opacity multiplied by 100. Every method reads DataContext as that view model, so
 * the DataContext must be set first.
 */
using System.Windows;
using System;
using TORTARIX.ViewModels;

namespace TORTARIX.Views.Map
{
    public partial class LocationMapOpacity
    {
        #region Members
        TORTARIX.Views.Common.SliderDisplayControl _sliderDisplayControl;
        #endregion

        #region Constructor
        public LocationMapOpacity()
        {
            this.InitializeComponent();

            OpacitySlider.ValueChanged += new RoutedPropertyChangedEventHandler<double>(OpacitySlider_ValueChanged);
        }

        private void OpacitySlider_ValueChanged(Object sender, RoutedPropertyChangedEventArgs<Double> e)
        {
            LocationMapOpacityViewModel locationMapOpacityViewModel = (DataContext as LocationMapOpacityViewModel);
            // Each slider move copies the new value, still on the ×100 scale, into the view model.
            locationMapOpacityViewModel.OpacitySliderValue          = e.NewValue;
        }

        public void SetCurrentOpacityValue(Double opacity)
        {
            // For example, an opacity of 0.4 gives a slider value of 40, and if the value changes
            // this raises ValueChanged, which already copies 40 into the view model.
            OpacitySlider.Value = opacity * 100;
            LocationMapOpacityViewModel locationMapOpacityViewModel = (DataContext as LocationMapOpacityViewModel);
            // The view model takes the value read back from the slider, so it gets whatever value
            // the slider kept after its own range limits.
            locationMapOpacityViewModel.OpacitySliderValue = OpacitySlider.Value;
            locationMapOpacityViewModel.Opacity = opacity;
        }
        #endregion

        #region Private Methods

        void SliderDisplayControl_Loaded(object sender, RoutedEventArgs e)
        {
            LocationMapOpacityViewModel locationMapOpacityViewModel = (DataContext as LocationMapOpacityViewModel);
            // Seeds the view model from the slider's current value once the display control has
            // loaded.
            locationMapOpacityViewModel.OpacitySliderValue          = OpacitySlider.Value;
        }      

        #endregion
    }
}
