/*
 * Holds a device tag's enable flag and details text for binding, raising change notifications
 * through the inherited NotifyPropertyChanged only when a value actually changes. Toggling Enable
 * also raises a separate event carrying the new flag, which fires before the property-changed
 * notification.
 */
using System;

namespace TORTARIX.Models
{
    public class DeviceTagModel : ModelBase
    {
        #region Variables

        private String EnablePropName = "Enable";
        private Boolean _enable;

        private String DeviceDetailsPropName = "DeviceDetails";
        private String _deviceDetails;
        #endregion

        #region Events & Properties

        public event DeviceTagCheckboxEnabledHandler deviceTagCheckboxEnabledEvent;

        public Boolean Enable
        {
            get { return _enable; }
            set
            {
                if (_enable != value)
                {
                    _enable = value;
                    // With no subscribers the event is null, so it is skipped; subscribers receive
                    // the new value.
                    if (deviceTagCheckboxEnabledEvent != null)
                    {
                        deviceTagCheckboxEnabledEvent(value);
                    }
                    NotifyPropertyChanged(EnablePropName);
                }
            }
        }

        public String DeviceDetails
        {
            get { return _deviceDetails; }
            set
            {
                // String inequality compares text, so assigning identical text raises no
                // notification.
                if (_deviceDetails != value)
                {
                    _deviceDetails = value;
                    NotifyPropertyChanged(DeviceDetailsPropName);
                }
            }
        }

        #endregion
    }
}
