using System;
using System.Windows.Input;

namespace TORTARIX.ViewModels
{
    /// <summary>
    /// The view model of Help > Update database.
    /// </summary>
    public class UpdateBundleWindowViewModel : ViewModelBase
    {
        public string BundlePath { get; set; }

        public ICommand BrowseCommand
        {
            get { throw new NotImplementedException(); }
        }

        public ICommand UpdateCommand
        {
            get { throw new NotImplementedException(); }
        }

        public ICommand CancelCommand
        {
            get { throw new NotImplementedException(); }
        }
    }
}
