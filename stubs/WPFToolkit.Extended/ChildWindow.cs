// Stand-in for Xceed.Wpf.Toolkit.ChildWindow (Extended.Wpf.Toolkit), which no registry here serves:
// an in-window dialog that is shown over its parent panel and closed again.
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// A dialog that lives inside a panel of its window: hidden until <see cref="Show"/>, hidden again by <see cref="Close"/>.
    /// </summary>
    public class ChildWindow : ContentControl
    {
        #region Dependency properties

        public static readonly DependencyProperty CaptionProperty =
            DependencyProperty.Register("Caption", typeof(string), typeof(ChildWindow), new PropertyMetadata(null));

        public static readonly DependencyProperty LeftProperty =
            DependencyProperty.Register("Left", typeof(double), typeof(ChildWindow), new PropertyMetadata(0.0, OnPositionChanged));

        public static readonly DependencyProperty TopProperty =
            DependencyProperty.Register("Top", typeof(double), typeof(ChildWindow), new PropertyMetadata(0.0, OnPositionChanged));

        public static readonly DependencyProperty IsModalProperty =
            DependencyProperty.Register("IsModal", typeof(bool), typeof(ChildWindow), new PropertyMetadata(false));

        public static readonly DependencyProperty WindowStartupLocationProperty =
            DependencyProperty.Register("WindowStartupLocation", typeof(WindowStartupLocation), typeof(ChildWindow),
                                        new PropertyMetadata(WindowStartupLocation.Manual, OnPositionChanged));

        #endregion

        #region Events

        /// <summary>
        /// Occurs before the window closes; setting Cancel keeps it open.
        /// </summary>
        public event EventHandler<CancelEventArgs> Closing;

        /// <summary>
        /// Occurs after the window is closed.
        /// </summary>
        public event EventHandler Closed;

        #endregion

        static ChildWindow()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ChildWindow), new FrameworkPropertyMetadata(typeof(ChildWindow)));
        }

        /// <summary>
        /// Initializes a new, closed instance of the <see cref="ChildWindow"/> class.
        /// </summary>
        public ChildWindow()
        {
            Visibility = Visibility.Collapsed;
            UpdatePosition();
        }

        #region Properties

        /// <summary>
        /// Gets or sets the text of the title bar.
        /// </summary>
        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the distance from the left edge of the parent.
        /// </summary>
        public double Left
        {
            get { return (double)GetValue(LeftProperty); }
            set { SetValue(LeftProperty, value); }
        }

        /// <summary>
        /// Gets or sets the distance from the top edge of the parent.
        /// </summary>
        public double Top
        {
            get { return (double)GetValue(TopProperty); }
            set { SetValue(TopProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the rest of the parent takes no input while the window is open.
        /// </summary>
        public bool IsModal
        {
            get { return (bool)GetValue(IsModalProperty); }
            set { SetValue(IsModalProperty, value); }
        }

        /// <summary>
        /// Gets or sets where the window is placed.
        /// </summary>
        public WindowStartupLocation WindowStartupLocation
        {
            get { return (WindowStartupLocation)GetValue(WindowStartupLocationProperty); }
            set { SetValue(WindowStartupLocationProperty, value); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Opens the window.
        /// </summary>
        public void Show()
        {
            UpdatePosition();
            BringToFront();
            Visibility = Visibility.Visible;
            SetSiblingsHitTestVisible(!IsModal);
            Focus();
        }

        /// <summary>
        /// Closes the window unless a <see cref="Closing"/> handler cancels it.
        /// </summary>
        public void Close()
        {
            if (Visibility != Visibility.Visible)
            {
                return;
            }

            CancelEventArgs args = new CancelEventArgs();
            if (Closing != null)
            {
                Closing(this, args);
            }

            if (args.Cancel)
            {
                return;
            }

            Visibility = Visibility.Collapsed;
            SetSiblingsHitTestVisible(true);

            if (Closed != null)
            {
                Closed(this, EventArgs.Empty);
            }
        }

        private static void OnPositionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ChildWindow)d).UpdatePosition();
        }

        private void UpdatePosition()
        {
            if (WindowStartupLocation == WindowStartupLocation.Center)
            {
                HorizontalAlignment = HorizontalAlignment.Center;
                VerticalAlignment = VerticalAlignment.Center;
                Margin = new Thickness(0);
            }
            else
            {
                HorizontalAlignment = HorizontalAlignment.Left;
                VerticalAlignment = VerticalAlignment.Top;
                Margin = new Thickness(Left, Top, 0, 0);
            }
        }

        private void BringToFront()
        {
            Panel parent = Parent as Panel;
            if (parent == null)
            {
                return;
            }

            int zIndex = 0;
            foreach (UIElement sibling in parent.Children)
            {
                if (sibling != this)
                {
                    zIndex = Math.Max(zIndex, Panel.GetZIndex(sibling));
                }
            }

            Panel.SetZIndex(this, zIndex + 1);
        }

        private void SetSiblingsHitTestVisible(bool isHitTestVisible)
        {
            Panel parent = Parent as Panel;
            if (parent == null)
            {
                return;
            }

            foreach (UIElement sibling in parent.Children)
            {
                if (sibling != this && !(sibling is ChildWindow))
                {
                    sibling.IsHitTestVisible = isHitTestVisible;
                }
            }
        }

        #endregion
    }
}
