using System;
using System.Windows.Input;

namespace TORTARIX.Views.Map
{
    /// <summary>
    /// Tells two left clicks on the same element, close in time, apart as a double-click
    /// for elements that raise no double-click of their own (lines, icons).
    /// </summary>
    public class MouseClickManager
    {
        #region Fields

        private const int DoubleClickMilliseconds = 500;

        private object _lastSender;
        private DateTime _lastClickTime = DateTime.MinValue;

        #endregion

        #region Events

        /// <summary>
        /// Occurs on the second click of a double-click.
        /// </summary>
        public event MouseButtonEventHandler DoubleClick;

        #endregion

        #region Methods

        /// <summary>
        /// Handles a click of an element; hand it the element's mouse button events.
        /// </summary>
        public void HandleClick(object sender, MouseButtonEventArgs e)
        {
            DateTime now = DateTime.Now;
            if (sender == _lastSender && (now - _lastClickTime).TotalMilliseconds <= DoubleClickMilliseconds)
            {
                _lastSender = null;
                _lastClickTime = DateTime.MinValue;
                if (DoubleClick != null)
                {
                    DoubleClick(sender, e);
                }
                return;
            }

            _lastSender = sender;
            _lastClickTime = now;
        }

        #endregion
    }
}
