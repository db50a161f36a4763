/*
 * Describes one operating mode of a radio for display: a mode key, a display name and an image
 * located through the resource manager. Reading the display name prefixes it with the radio's
 * product line name whenever that line differs from the one selected in the application
 * repository. Setting it raises a change notification through the base class.
 */
using System;
using System.ComponentModel;
using TORTARIX.Core.ResourceManagement;
using TORTARIX.Repository;

namespace TORTARIX.Models
{
    public class OperatingModeMetadataModel : ModelBase
    {
        #region Constants

        #endregion

        #region Private Variables

        private string _displayName;

        public const string DisplayNamePropName = "DisplayName";

        #endregion

        #region Public Properties

        public RadioMetadataModel Radio { get; private set; }

        public string Mode { get; set; }

        public string DisplayName
        {
            get
            {
                // The selected product line is checked on every read, so the text can change
                // without a notification. E.g. "Low Power" on an unselected line reads as that
                // line's name, a space, then "Low Power".
                if (AppRepository.Instance.SelectedProductLine != Radio.DeviceModel.ProductLine)
                {
                    return Radio.DeviceModel.ProductLine.Name + " " + _displayName;
                }
                return _displayName;
            }
            set
            {
                // Assigning an unchanged value raises no notification.
                if (_displayName != value)
                {
                    _displayName = value;
                    NotifyPropertyChanged(DisplayNamePropName);
                }
            }
        }

        public string ImageFileName { get; set; }

        public Uri OperatingModeImagePath
        {
            get
            {
                // Resolved again on each read; nothing is cached.
                return ResourceManager.GetImageUriFromResource(ImageFileName);
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Radio must be non-null before DisplayName is read, because the getter dereferences its
        /// device model.
        /// </summary>
        public OperatingModeMetadataModel(RadioMetadataModel radio)
        {
            Radio = radio;
        }
        #endregion
    }
}
