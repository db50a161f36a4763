/*
 * Backs a child window whose constructor wraps the given device dictionary in a
 * NoAccessoriesDevicesDataGridViewModel. YesCommand sets IsProceed to true and closes the window;
 * NoCommand closes it without changing IsProceed. Both paths end in Close, so the caller reads
 * IsProceed afterwards to learn which command ran.
 */
namespace TORTARIX.ViewModels
{
    class NoAccessoriesDeviceListViewModel : ViewModelBase
    {
        #region Properties

        public const string NoAccessoriesDevicesDataGridViewModelPropName = "NoAccessoriesDevicesDataGridViewModel";

        /// <summary>
        /// Starts false; within this class only Save sets it to true.
        /// </summary>
        private bool _isProceed;
        public bool IsProceed
        {
            get { return _isProceed; }
            set { _isProceed = value; }
        }

        private NoAccessoriesDevicesDataGridViewModel noAccessoriesDevicesDataGridViewModel;
        public NoAccessoriesDevicesDataGridViewModel NoAccessoriesDevicesDataGridViewModel
        {
            get
            {
                return noAccessoriesDevicesDataGridViewModel;
            }
            set
            {
                noAccessoriesDevicesDataGridViewModel = value;
                // Raises a change notification on every assignment, even of the same instance.
                NotifyPropertyChanged(NoAccessoriesDevicesDataGridViewModelPropName);
            }
        }

        #endregion

        #region Constructor

        public NoAccessoriesDeviceListViewModel(System.Collections.Generic.Dictionary<int, TORTARIX.Models.DeviceModel> devices)
        {
            this.NoAccessoriesDevicesDataGridViewModel = new NoAccessoriesDevicesDataGridViewModel(devices);
        }

        #endregion

        #region ICommands

        private System.Windows.Input.ICommand _yesCommand;
        public System.Windows.Input.ICommand YesCommand
        {
            get
            {
                if (_yesCommand == null)
                {
                    // Created on first access and cached. Its CanExecute follows HasChanges, so
                    // the command is enabled only while HasChanges is true.
                    _yesCommand =
                    new TORTARIX.Command.RelayCommand((param) => Save(), param => HasChanges);
                }
                return _yesCommand;
            }
        }

        private void Save()
        {
            // Set before closing, so it is already true by the time the window has closed.
            IsProceed = true;
            this.Close();
        }

        public System.Action OnCancel { get; set; }

        private System.Windows.Input.ICommand _noCommand;
        public System.Windows.Input.ICommand NoCommand
        {
            get
            {
                // Always executable; closes without touching IsProceed.
                if (_noCommand == null) _noCommand = new TORTARIX.Command.RelayCommand((param) => { Close(); }, param => true);
                return _noCommand;
            }
        }
        #endregion

        /// <summary>
        /// Requires the application's MainWindow to be a MainWindow; otherwise the as cast yields
        /// null and the call throws NullReferenceException.
        /// </summary>
        private void Close()
        {
            if (!IsProceed)
            {
                this.IsProceed = false;
            }
            (System.Windows.Application.Current.MainWindow as MainWindow).NoAccessoriesDevicesListChildWindow.Close();
        }
    }
}
