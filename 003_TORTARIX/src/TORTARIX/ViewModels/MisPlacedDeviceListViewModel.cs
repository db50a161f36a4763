/*
 * Backs a child window that lists misplaced devices in a data grid and lets the user proceed or
 * cancel. Both commands close the main window's MisPlacedDevicesListChildWindow. IsProceed records
 * whether the user chose to proceed, so code can read it after the window closes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using TORTARIX.Command;
using System.Windows;
using TORTARIX.Models;

namespace TORTARIX.ViewModels
{
    class MisPlacedDeviceListViewModel : ViewModelBase
    {
        public const string MisplacedDevicesDataGridViewModelPropName = "MisplacedDevicesDataGridViewModel";
        bool _isProceed;
        public bool IsProceed
        {
            get { return _isProceed; }
            set { _isProceed = value; }
        }
        
        /// <summary>
        /// Setting the grid view model raises a change notification so bound views pick up the
        /// replacement.
        /// </summary>
        MisplacedDevicesDataGridViewModel misplacedDevicesDataGridViewModel;
        public MisplacedDevicesDataGridViewModel MisplacedDevicesDataGridViewModel
        {
            get { return misplacedDevicesDataGridViewModel; }
            set { misplacedDevicesDataGridViewModel = value; this.NotifyPropertyChanged(MisplacedDevicesDataGridViewModelPropName); }
        }

        /// <summary>
        /// Passes the device dictionary to a new grid view model.
        /// </summary>
        public MisPlacedDeviceListViewModel(Dictionary<int, DeviceModel> devices)
        {
            this.MisplacedDevicesDataGridViewModel = new MisplacedDevicesDataGridViewModel(devices);
        }
        
        ICommand _proceedCommand;
        public ICommand ProceedCommand
        {
            get
            {
                if (_proceedCommand == null)
                {
                    // Created on first access and cached; it can execute only while HasChanges is
                    // true.
                    _proceedCommand = new RelayCommand(param => Save(), (param) => HasChanges);
                }
                return _proceedCommand;
            }
        }

        private void Save()
        {
            // IsProceed is set before closing so the result is already in place when the window
            // closes.
            this.IsProceed = true;
            Close();
        }

        public Action OnCancel { get; set; }
        ICommand _cancelCommand;
        public ICommand CancelCommand
        {
            get
            {
                if (_cancelCommand == null)
                {
                    _cancelCommand = new RelayCommand(param => Close(), (param) => true);
                }
                return _cancelCommand;
            }
        }
        /// <summary>
        /// Shared by both commands; it leaves an earlier true IsProceed as it is, so only Save
        /// produces true.
        /// </summary>
        private void Close()
        {
            if(!IsProceed) {
                IsProceed = false;
            }
            (App.Current.MainWindow as MainWindow).MisPlacedDevicesListChildWindow.Close();
        }
    }
}
