/*
 * Exposes the models held in the repository's SelectedModels dictionary as a bindable list.
 * ChangeSource copies the dictionary values into ItemSource, and the ItemSource setter raises the
 * change notification so a bound list redraws.
 */
#region Namespaces

using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TORTARIX.Models;
using TORTARIX.Repository;

#endregion

namespace TORTARIX.ViewModels
{
    /// <summary>
    /// The Device List view modal
    /// </summary>
    public class DeviceListViewModel : ViewModelBase
    {
        #region PrivateMethods
        #region FIELDS

        private List<ModelMetadataModel> _deviceList;
        private List<ModelMetadataModel> _itemSource;
        private Image _draggingImage;
        private OperatingModeMetadataModel _selectedOpMode;

        /// <summary>
        /// The name of the <see cref="ItemSource"/> property.
        /// </summary>
        public const string ItemSourcePropName = "ItemSource";

        public List<ModelMetadataModel> ItemSource
        {
            get
            {
                return _itemSource;
            }
            set
            {
                // The setter notifies on every assignment, even when the same list is set again,
                // so each ChangeSource call triggers a refresh.
                _itemSource = value;
                NotifyPropertyChanged(ItemSourcePropName);
            }
        }
        #endregion

        public DeviceListViewModel()
        {


        }

        private void ToggleGpsSupport()
        {
            bool gpsSetting = AppRepository.Instance.CurrentFloorPlanModel.UseGpsCoordinate;
        }

        public void ChangeSource()
        {
            // ToList copies the values at call time, so models added to SelectedModels later are
            // not in ItemSource until ChangeSource runs again.
            ItemSource = AppRepository.Instance.SelectedModels.Values.ToList();
        }
        #endregion




    }
}
