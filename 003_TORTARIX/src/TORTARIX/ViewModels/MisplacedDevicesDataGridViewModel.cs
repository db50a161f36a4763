/*
 * Exposes a dictionary of device models, keyed by int, for binding to a data grid of misplaced
 * devices.
 */
using System.Collections.Generic;
using TORTARIX.Models;
using TORTARIX.Repository;

namespace TORTARIX.ViewModels
{
    internal class MisplacedDevicesDataGridViewModel : ViewModelBase
    {
        #region Constants
        public const string ModelsPropName = "Models";
        #endregion

        #region Members
        private Dictionary<int, DeviceModel> _models;
        #endregion

        #region Properties
        public Dictionary<int, DeviceModel> Models
        {
            get
            {
                return _models;
            }
            set
            {
                // The setter always notifies, even when the same dictionary is assigned again.
                _models = value;
                NotifyPropertyChanged(ModelsPropName);
            }
        }
        #endregion

        public MisplacedDevicesDataGridViewModel(Dictionary<int, DeviceModel> models)
        {
            // Going through the property setter rather than the field raises the first change
            // notification.
            Models = models;
        }
    }
}
