/*
 * View model of the map opacity dialog: the slider edits OpacitySliderValue, which also feeds the
 * text of a slider display view model; OK copies it into Opacity, raises OpacityChanged when
 * validation passes and closes the dialog, while Cancel only closes it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TORTARIX.Command;
using TORTARIX.Core.ResourceManagement;
using TORTARIX.Models;
using TORTARIX.Repository;
using TORTARIX.Resources;
using TORTARIX.ViewModels;
using TORTARIX.Core.LogManagement;
namespace TORTARIX.ViewModels
{
    class LocationMapOpacityViewModel : ViewModelBase
    {
        const string NameSpace = "TORTARIX.Views.Map";
        const string ClassName = "LocationMapOpacity";

        public double _opacity;

        public event EventHandler<OpacityChangedEventArgs> OpacityChanged;
        
        public SliderDisplayControlViewModel SliderDisplayControlViewModel
        {
            get
            {
                return _sliderDisplayControlViewModel;
            }
            set
            {
                if (_sliderDisplayControlViewModel != value)
                {
                    _sliderDisplayControlViewModel = value;
                }
            }
        }

        public double OpacitySliderValue
        {
            get
            {
                return _opacitySliderValue;
            }
            set
            {
                if (_opacitySliderValue != value)
                {
                    _opacitySliderValue = value;
                }

                // The display text is refreshed on every set, even an unchanged one, and is
                // rounded to a whole number: 42.6 shows as 43.
                _sliderDisplayControlViewModel.SliderValue = value.ToString("0");

            }
        }

        /// <summary>
        /// Holds the last value confirmed with OK; moving the slider alone leaves it unchanged.
        /// </summary>
        public double Opacity
        {
            get { return _opacity; }

            set
            {
                if (_opacity != value)
                {
                    _opacity = value;
                }
            }
        }

        private double _opacitySliderValue;

        private ICommand _cancelCommand;
        private ICommand _oKCommand;
        private SliderDisplayControlViewModel _sliderDisplayControlViewModel;

        public ICommand OKCommand
        {
            get
            {
                if (_oKCommand == null)
                {
                    _oKCommand = new RelayCommand
                        (param => Save()
                        );
                }
                return _oKCommand;
            }
        }

        private void Save()
        {

            // Validate and IsValid come from ViewModelBase; an invalid state skips the copy and
            // the event, but the dialog still closes.
            Validate();
   
            if (IsValid)
            {            
               // Opacity is set before the event, so handlers reading either the args or this view
               // model see the same value.
               Opacity = OpacitySliderValue;
                //Setting the Opacity value changed to the ViewModel
                OpacityChanged?.Invoke(this, new OpacityChangedEventArgs(Opacity));
                
            }
            Close();
        }

        public Action OnCancel
        {
            get;
            set;
        }

        public ICommand CancelCommand
        {
            get
            {
                if (_cancelCommand == null)
                {
                    // The predicate returns true, so Cancel is always enabled.
                    _cancelCommand = new RelayCommand(param => Close(), param => true);
                }
                return _cancelCommand;
            }
        }



        /// <summary>
        /// Closes the child window held by the application's main window, so the main window must
        /// be a MainWindow whose child window exists.
        /// </summary>
        private void Close()
        {
            //Closing the OpacityChildWindow.
            (Application.Current.MainWindow as MainWindow).LocationMapOpacityChildWindow.Close();
        }

        /// <summary>
        /// Created here because the OpacitySliderValue setter writes to it without a null check.
        /// </summary>
        public LocationMapOpacityViewModel()
        {
            _sliderDisplayControlViewModel = new SliderDisplayControlViewModel();
        }
    }

    /// <summary>
    /// Carries the confirmed opacity to OpacityChanged subscribers.
    /// </summary>
    public class OpacityChangedEventArgs : EventArgs
    {
        public double Opacity { get; set; }

        public OpacityChangedEventArgs(double opacity)
        {
            Opacity = opacity;
        }
    }

}
