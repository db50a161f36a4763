/*
 * Holds a dictionary of device models keyed by int and calls NotifyPropertyChanged whenever the
 * whole dictionary is replaced.
 */
using TORTARIX.Models;
using System.Collections.Generic;

namespace TORTARIX.ViewModels
{
    internal class NoAccessoriesDevicesDataGridViewModel : ViewModelBase
    {
        #region property Models
        public const string ModelsPropName = "Models";
        private Dictionary<int, DeviceModel> _models;
        public Dictionary<int, DeviceModel> Models
        {
            get
            {
                return _models;
            }
            set
            {
                _models = value;
                // Only a new assignment notifies; adding or removing entries in the same
                // dictionary raises nothing.
                NotifyPropertyChanged(ModelsPropName);
            }
        }
        #endregion

        #region constructor
        public NoAccessoriesDevicesDataGridViewModel(Dictionary<int, DeviceModel> models)
        {
            // Assigning through the setter also sends the change notification.
            Models = models;
        }
        #endregion
    }
}
