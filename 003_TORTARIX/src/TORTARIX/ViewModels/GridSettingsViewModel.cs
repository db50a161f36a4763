/*
 * Holds the grid settings edited in a child window of the location map: the line colour, whether
 * the grid is shown, and whether the colour picker is enabled. Apply validates the settings and,
 * when they are valid, passes this view model to the OnGridSettingChange subscribers. Cancel
 * closes the map control's GridSettingsChildWindow without raising anything.
 */
using System;
using System.Windows;
using TORTARIX.Command;
using TORTARIX.Views.Map;

namespace TORTARIX.ViewModels
{
    public class GridSettingsViewModel : ViewModelBase
    {
        private bool _isEnabledColorPicker;
        private string _gridLineColor;
        private bool _isDisplayGrid;

        private System.Windows.Input.ICommand _cancelCommand;
        private System.Windows.Input.ICommand _applyCommand;

        public delegate void GridSettingChange(GridSettingsViewModel GridSettingsViewModel);
        /// <summary>
        /// Raised by Save with this instance, so subscribers read GridLineColor and IsDisplayGrid
        /// from it.
        /// </summary>
        public event GridSettingChange OnGridSettingChange;

        public string GridLineColor
        {
            get
            {
                return _gridLineColor;
            }
            set
            {
                _gridLineColor = value;
                NotifyPropertyChanged("GridLineColor");
            }
        }

        public bool IsEnabledColorPicker
        {
            get
            {
                return _isEnabledColorPicker;
            }
            set
            {
                _isEnabledColorPicker = value;
                NotifyPropertyChanged("IsEnabledColorPicker");
            }
        }

        public bool IsDisplayGrid
        {
            get
            {
                // Reading IsDisplayGrid also sets IsEnabledColorPicker to match it. The picker
                // therefore follows the grid flag whenever this getter runs, not when the setter
                // runs.
                if (_isDisplayGrid == true)
                {
                    IsEnabledColorPicker = true; //enable the color picker    
                }
                else if (_isDisplayGrid == false)
                {
                    IsEnabledColorPicker = false; //disable the color picker    
                }

                return _isDisplayGrid;
            }
            set
            {
                _isDisplayGrid = value;
                NotifyPropertyChanged("IsDisplayGrid");
            }
        }

        #region Apply Command

        public System.Windows.Input.ICommand ApplyCommand
        {
            get
            {
                if (this._applyCommand == null)
                {
                    // Apply can execute only while HasChanges is true.
                    this._applyCommand = new RelayCommand((param) => Save(), (param) => HasChanges);
                }

                return this._applyCommand;
            }
        }

        #region Save Command

        private void Save()
        {
            // Validate must run before IsValid is read, so that the flag reflects the current
            // values; invalid settings raise nothing.
            this.Validate();
            if (this.IsValid)
            {
                this.OnGridSettingChange(this);               
            }
        }

        #endregion

        #endregion

        #region Cancel Command

        public Action OnCancel { get; set; }

        public System.Windows.Input.ICommand CancelCommand
        {
            get
            {
                if (this._cancelCommand == null)
                {
                    // Cancel can always execute and only closes the window; edited values are not
                    // reported.
                    this._cancelCommand = new RelayCommand((param) => this.Close(), (param) => true);
                }

                return this._cancelCommand;
            }
        }

        private void Close()
        {
            (System.Windows.Application.Current.MainWindow as MainWindow).LocationMapControl.GridSettingsChildWindow.Close();
        }

        #endregion
    }
}
