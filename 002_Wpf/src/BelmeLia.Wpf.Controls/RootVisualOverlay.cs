using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace BelmeLia.Silverlight.Controls
{
    /// <summary>
    /// Class used to overlay a control on the client screen
    /// </summary>
    public class RootVisualOverlay
    {
        private FrameworkElement _rootVisual;
        private Canvas _overlay;
        private Popup _popup;
        public event EventHandler Opened;
        public event EventHandler Closed;
        /// <summary>
        /// Call this method to open the overlay
        /// </summary>
        /// <param name="child">The child control you wish to overlay on the client control</param>
        /// <param name="position">The position relative to the client - in screen coordinates you
        /// wish to place the child</param>
        public void Open(FrameworkElement child, Point position)
        {
            _rootVisual = Application.Current.MainWindow;

            _popup = new Popup();

            _overlay = new Canvas
            {
                Background = new SolidColorBrush(Colors.Transparent),
            };

            _overlay.MouseLeftButtonDown += HandleOverlayMouseButtonDown;
            _overlay.MouseRightButtonDown += HandleOverlayMouseButtonDown;

            //clear the overlay when screen resizes because it might control is no longer visible
            _rootVisual.SizeChanged += _rootVisual_SizeChanged;

            _overlay.Height = _rootVisual.ActualHeight;
            _overlay.Width = _rootVisual.ActualWidth;

            _overlay.Children.Add(child);
            Canvas.SetLeft(child, position.X);
            Canvas.SetTop(child, position.Y);
            _popup.Child = _overlay;
            _popup.IsOpen = true;

            if (Opened != null)
                Opened(this, new EventArgs());
        }

        void _rootVisual_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Call this method to close the overlay
        /// </summary>
        public void Close()
        {
            if (_popup != null)
            {
                _popup.IsOpen = false;
                _popup.Child = null;
                _popup = null;
            }

            if (_overlay != null)
            {
                _overlay.Children.Clear();
                _overlay.MouseLeftButtonDown -= HandleOverlayMouseButtonDown;
                _overlay.MouseRightButtonDown -= HandleOverlayMouseButtonDown;

                _overlay = null;
            }            

            if (_rootVisual != null)
                _rootVisual.SizeChanged -= _rootVisual_SizeChanged;

            if (Closed != null)
                Closed(this, new EventArgs());
        }

        private void HandleOverlayMouseButtonDown(object sender, MouseButtonEventArgs e)
        {
            Close();
            e.Handled = true;
        }
    }
}
